/*
 * Shows four picture-box maps on tabs and lays text boxes and labels over them at pixel points
 * that callers compute. The constructor hands the form to a new DrawContour, which then supplies
 * images through Draw, fields through SetFields and the two Set…Positions methods, and peak labels
 * through PlacePeakMark. All text boxes come from AddField and share one list, while peak labels
 * keep their own list for ClearSides.
 */
#region Using directives
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace CS_Roof_generator_Net_m072
{
    public class CSRoofgeneratorNetm072Form : Form
    {
        /// <summary>
        /// Indexes 0 to 3 follow the tab titles, and later methods pick maps[1], maps[2] and
        /// maps[3] by these fixed positions.
        /// </summary>
        PictureBox[] maps = new PictureBox[4];

        List<TextBox> fields = new List<TextBox>();
        List<Label> peakMarks = new List<Label>();

        List<int> coordinatesX, coordinatesY;

        public CSRoofgeneratorNetm072Form()
        {
            string[] titles = { "Side slopes", "Second layer", "Corner types", "Roof overlaps" };
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            for (int i = 0; i < maps.Length; i++)
            {
                maps[i] = new PictureBox();
                maps[i].Size = new Size(785, 535);
                TabPage page = new TabPage(titles[i]);
                page.Controls.Add(maps[i]);
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
            ClientSize = new Size(800, 570);
            // DrawContour receives this form and is not stored here, so the form must be built
            // before DrawContour's static calls.
            new DrawContour(this);
        }

        /// <summary>
        /// Old images are disposed only when map 0 gets a different image, and then in all four
        /// boxes, so passing the same first image again keeps them.
        /// </summary>
        public void Draw(Image map, Image rotatedMap, Image rotatedMap180, Image rotatedMap270)
        {
            // Vanhat kartat vapautetaan, kun uudet tulevat tilalle
            if (maps[0].Image != null && maps[0].Image != map)
            {
                foreach (PictureBox m in maps)
                {
                    m.Image.Dispose();
                }
            }
            maps[0].Image = map;
            maps[1].Image = rotatedMap;
            maps[2].Image = rotatedMap180;
            maps[3].Image = rotatedMap270;
        }

        /// <summary>
        /// With clear set, every tracked field is disposed, which also takes it off its map; either
        /// way the list starts empty.
        /// </summary>
        public void FillLists(bool clear)
        {
            if (clear)
            {
                foreach (TextBox field in fields)
                {
                    field.Dispose();
                }
            }
            fields = new List<TextBox>();
        }

        public void SetCornerTypePositions(Point[] points)
        {
            foreach (Point p in points)
            {
                AddField(maps[2], p);
            }
        }

        public void SetRoofOverlapPositions(Point[] points)
        {
            foreach (Point p in points)
            {
                AddField(maps[3], p);
            }
        }

        /// <summary>
        /// Pairs equal to 999 in both lists are skipped and not counted, so index numbers only real
        /// points. With indexes "1,3" and points A, separator, B, C, D, fields A and C go on
        /// maps[0] and B and D on maps[1]. Each field is centred 40 right of and 30 below its
        /// coordinate, and its returned point sits 16 pixels left of it, for the α.
        /// </summary>
        public List<List<Point>> SetFields(List<int> coordinatesX, List<int> coordinatesY, bool visible, string indexes)
        {
            List<List<Point>> alfas = new List<List<Point>>();
            alfas.Add(new List<Point>());
            alfas.Add(new List<Point>());
            List<string> indexesMap2 = new List<string>(indexes.Split(','));

            int index = 0;
            for (int i = 0; i < coordinatesX.Count; i++)
            {
                // 999 päättää kerroksen
                if (coordinatesX[i] == 999 && coordinatesY[i] == 999)
                {
                    continue;
                }
                int map = indexesMap2.Contains(index.ToString()) ? 1 : 0;
                TextBox field = AddField(maps[map], new Point(coordinatesX[i] + 40, coordinatesY[i] + 30));
                field.Visible = visible;
                alfas[map].Add(new Point(field.Left - 16, field.Top));
                index++;
            }
            return alfas;
        }

        public void DrawAlfa(ref Graphics g, Point p)
        {
            g.DrawString("α", Font, Brushes.Black, p);
        }

        public void SetCoords(List<int> coordinatesX, List<int> coordinatesY)
        {
            this.coordinatesX = coordinatesX;
            this.coordinatesY = coordinatesY;
        }

        public void PlacePeakMark(int x, int y, int peakIndex, string sides)
        {
            Label mark = new Label();
            mark.AutoSize = true;
            mark.Text = sides;
            mark.Location = new Point(x + 60, y + 6);
            maps[0].Controls.Add(mark);
            peakMarks.Add(mark);
        }

        public void ClearSides()
        {
            foreach (Label mark in peakMarks)
            {
                mark.Dispose();
            }
            peakMarks.Clear();
        }

        /// <summary>
        /// A 30-pixel-wide box is centred on p: for p (410,280) its left is 395 and its top is 280
        /// minus half its height.
        /// </summary>
        TextBox AddField(PictureBox map, Point p)
        {
            TextBox field = new TextBox();
            field.Width = 30;
            field.Location = new Point(p.X - field.Width / 2, p.Y - field.Height / 2);
            map.Controls.Add(field);
            fields.Add(field);
            return field;
        }
    }
}
