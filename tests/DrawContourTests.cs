/*
 * These xUnit tests build contours in millimetres and open the form in the same call order as
 * Program. They then read rendered pixel colours and the positions of text boxes and labels on
 * each tab. Blue means contour, any dark pixel means text, and field centres are compared with
 * exact pixel points.
 */
#region Using directives
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CS_Roof_generator_Net_m072;
using Xunit;
using TSG = Tekla.Structures.Geometry3d;
#endregion

namespace Tests
{
    public class DrawContourTests
    {
        /// <summary>
        /// Takes flat x,y pairs, so the argument count must be even.
        /// </summary>
        static List<TSG.Point> Contour(params double[] xy)
        {
            List<TSG.Point> contour = new List<TSG.Point>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                contour.Add(new TSG.Point(xy[i], xy[i + 1], 0));
            }
            return contour;
        }

        static CSRoofgeneratorNetm072Form Open(List<TSG.Point> contour)
        {
            CSRoofgeneratorNetm072Form form = new CSRoofgeneratorNetm072Form();
            DrawContour.DrawImage(contour, false);
            DrawContour.PlaceFields(contour);
            return form;
        }

        static PictureBox Map(Form form, int i)
        {
            // This relies on the constructor's layout: the tab control is the form's first
            // control, and each page holds only its picture box, since fields and labels are
            // children of the picture box.
            return (PictureBox)((TabControl)form.Controls[0]).TabPages[i].Controls[0];
        }

        static Bitmap Image(Form form, int i)
        {
            return (Bitmap)Map(form, i).Image;
        }

        static List<TextBox> Fields(Form form, int i)
        {
            return Map(form, i).Controls.OfType<TextBox>().ToList();
        }

        static Point Centre(Control c)
        {
            // Because AddField subtracts exactly these halves, the centre found here equals the
            // point the field was placed on.
            return new Point(c.Left + c.Width / 2, c.Top + c.Height / 2);
        }

        // Mustaa tekstiä alueella (α tai H<n>)
        static bool HasText(Bitmap map, Rectangle area)
        {
            // Clipping keeps GetPixel inside the bitmap, as the α strip left of a field near the
            // edge can start below zero.
            area.Intersect(new Rectangle(Point.Empty, map.Size));
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    Color c = map.GetPixel(x, y);
                    // Black text has blue 0, while Blue, DodgerBlue and LightSkyBlue all have blue
                    // above 200, so outlines and fills never count as text.
                    if (c.A > 0 && c.B < 100)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static bool HasAlfa(Bitmap map, TextBox field)
        {
            // This is the same 16-pixel strip left of the field that SetFields returns for the α.
            return HasText(map, new Rectangle(field.Left - 16, field.Top, 16, field.Height));
        }

        static readonly List<TSG.Point> Rectangle12000x8000 = Contour(0, 0, 12000, 0, 12000, 8000, 0, 8000);

        [Fact]
        public void ContourMapOutlinesContourAndPlacesFieldsOnceAfterRedraw()
        {
            CSRoofgeneratorNetm072Form form = Open(Contour(0, 0, 8000, 0, 0, 12000));
            DrawContour.DrawContourToGUI();
            DrawContour.DrawImage(Rectangle12000x8000, false);
            DrawContour.PlaceFields(Rectangle12000x8000);
            DrawContour.DrawContourToGUI();

            Bitmap map1 = Image(form, 0);
            foreach (Point p in new Point[] { new Point(40, 30), new Point(780, 280), new Point(410, 530) })
            {
                Assert.Equal(Color.Blue.ToArgb(), map1.GetPixel(p.X, p.Y).ToArgb());
            }
            List<TextBox> sides = Fields(form, 0);
            Assert.Equal(4, sides.Count);
            Assert.Contains(new Point(410, 530), sides.Select(Centre));
            Assert.All(sides, f => Assert.True(HasAlfa(map1, f)));
            Assert.Equal(4, Fields(form, 2).Count);
            Assert.Contains(new Point(780, 30), Fields(form, 2).Select(Centre));
            Assert.Equal(4, Fields(form, 3).Count);
        }

        [Fact]
        public void ContourTallerThanWideIsTurned()
        {
            CSRoofgeneratorNetm072Form form = Open(Contour(0, 0, 8000, 0, 0, 12000));
            DrawContour.DrawContourToGUI();

            Bitmap map1 = Image(form, 0);
            Assert.Equal(Color.Blue.ToArgb(), map1.GetPixel(410, 30).ToArgb());
            Assert.NotEqual(Color.Blue.ToArgb(), map1.GetPixel(410, 530).ToArgb());
        }

        [Fact]
        public void RoofPlanesAreFilledByTheirFirstEdge()
        {
            CSRoofgeneratorNetm072Form form = Open(Rectangle12000x8000);
            DrawContour.DrawImage(Contour(0, 8000, 0, 0, 6000, 4000), true);
            DrawContour.DrawImage(Contour(0, 0, 12000, 0, 6000, 4000), true);
            DrawContour.DrawContourToGUI();

            Assert.Equal(Color.DodgerBlue.ToArgb(), Image(form, 0).GetPixel(160, 280).ToArgb());
            Assert.Equal(Color.LightSkyBlue.ToArgb(), Image(form, 0).GetPixel(410, 450).ToArgb());
        }

        [Fact]
        public void SecondLayerFieldGoesOnMap2()
        {
            CSRoofgeneratorNetm072Form form = Open(Rectangle12000x8000);
            DrawContour.PlaceFieldsForSecondLayer(new TSG.Point(0, 4000, 0), new TSG.Point(12000, 4000, 0), "4");
            DrawContour.DrawContourToGUI();

            TextBox field = Assert.Single(Fields(form, 1));
            Assert.Equal(new Point(410, 280), Centre(field));
            Assert.True(HasAlfa(Image(form, 1), field));
            Assert.Equal(4, Fields(form, 0).Count);
        }

        [Fact]
        public void PeakIsMarkedAndCleared()
        {
            CSRoofgeneratorNetm072Form form = Open(Rectangle12000x8000);
            DrawContour.PlacePeakMark(new TSG.Point(6000, 4000, 0), 0, "1,3");
            DrawContour.DrawContourToGUI();

            Assert.True(HasText(Image(form, 0), new Rectangle(390, 250, 30, 25)));
            Label mark = Assert.Single(Map(form, 0).Controls.OfType<Label>());
            Assert.Equal("1,3", mark.Text);
            Assert.True(mark.Left > 390);
            DrawContour.ClearSides();
            Assert.Empty(Map(form, 0).Controls.OfType<Label>());
        }
    }
}
