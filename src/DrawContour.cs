#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

using cs_net_lib;
using Tekla.Structures.Dialog;
using Tekla.Structures.Plugins;
using TSG = Tekla.Structures.Geometry3d;
using TSM = Tekla.Structures.Model;
#endregion

namespace CS_Roof_generator_Net_m072
{
    /// <summary>
    /// All state is static, so there is one form and one set of maps at a time. DrawImage(false)
    /// must run first for each new contour, because it sets the bounds, the orientation and the
    /// bitmaps the other methods use.
    /// </summary>
    public class DrawContour
    {
        static CSRoofgeneratorNetm072Form mainForm;
        static Image map, rotatedMap, rotatedMap180, rotatedMap270;

        static Graphics g1, g2, g3, g4;

        static double contourStartX, contourStartY;
        static double contourWidth, contourHeight;

        static bool horizontal;

        static List<int> coordinatesX;
        static List<int> coordinatesY;

        static List<int> fieldCoordinatesX, fieldCoordinatesY;

        static string indexesMap2;


        public DrawContour(CSRoofgeneratorNetm072Form mainForm)
        {
            DrawContour.mainForm = mainForm;
        }

        public static void DrawImage(List<TSG.Point> roofContour, bool secondLayer)
        {
            if (!secondLayer)
            {
                // Starts begin at MaxValue so the bound scans can only lower them to the contour
                // minimum.
                contourStartX = Double.MaxValue;
                contourStartY = Double.MaxValue;

                // Kontourin korkeus/leveys
                contourHeight = GetContourHeight(roofContour, ref contourStartY);
                contourWidth = GetContourWidth(roofContour, ref contourStartX);
                // Onko kontourin pituus suurempi kuin leveys
                horizontal = Compare.GT(contourHeight, contourWidth);

                coordinatesX = new List<int>();
                coordinatesY = new List<int>();
            }

            // The drawing area is 740x500 px at offset (40,30) in the 785x535 bitmap. For example,
            // 12000x8000 gives xStep ≈ 0.0617 and yStep 0.0625, so (12000,0) maps to (780,530).
            double xStep = 740 / contourWidth;
            double yStep = 500 / contourHeight;

            // A contour taller than wide is turned: model Y runs along the 740 px axis and model X
            // along the 500 px axis. Width and height stay swapped in the static fields, and the
            // later methods rely on that.
            if (horizontal)
            {
                if (!secondLayer)
                {
                    // Starts already hold the minimums, so these scans only return the swapped
                    // extents.
                    contourWidth = GetContourHeight(roofContour, ref contourStartY);
                    contourHeight = GetContourWidth(roofContour, ref contourStartX);
                }
                yStep = 740 / contourWidth;
                xStep = 500 / contourHeight;
            }

            if (!secondLayer)
            {
                // The four graphics are always created together, so checking one covers all. Old
                // bitmaps are not disposed here; the form does that when it receives new ones.
                if (g1 != null)
                {
                    g1.Dispose();
                    g2.Dispose();
                    g3.Dispose();
                    g4.Dispose();
                }
                map = new Bitmap(785, 535);
                rotatedMap = new Bitmap(785, 535);
                rotatedMap180 = new Bitmap(785, 535);
                rotatedMap270 = new Bitmap(785, 535);
                g1 = Graphics.FromImage(map);
                g2 = Graphics.FromImage(rotatedMap);
                g3 = Graphics.FromImage(rotatedMap180);
                g4 = Graphics.FromImage(rotatedMap270);
            }

            Pen p = new Pen(Color.Blue, 3);

            Point[] polygon = new Point[roofContour.Count];

            for (int i = 0; i < roofContour.Count; i++)
            {
                // Wraps to the first point, closing the contour.
                int j = (i + 1) % roofContour.Count;
                TSG.Point p1 = roofContour[i];
                TSG.Point p2 = roofContour[j];

                int x1, x2, y1, y2;

                Convert3dTo2d(p1, p2, xStep, yStep, out x1, out x2, out y1, out y2);

                if (horizontal)
                {
                    polygon[i] = new Point(y1 + 40, x1 + 30);

                    g1.DrawLine(p, new Point(y1 + 40, x1 + 30), new Point(y2 + 40, x2 + 30));
                    g2.DrawLine(p, new Point(y1 + 40, x1 + 30), new Point(y2 + 40, x2 + 30));
                    g3.DrawLine(p, new Point(y1 + 40, x1 + 30), new Point(y2 + 40, x2 + 30));
                    g4.DrawLine(p, new Point(y1 + 40, x1 + 30), new Point(y2 + 40, x2 + 30));

                    // Vertex screen coordinates with the offset included. Each layer ends with a
                    // 999 pair.
                    coordinatesX.Add(y1 + 40);
                    coordinatesY.Add(x1 + 30);
                }
                else
                {
                    polygon[i] = new Point(x1 + 40, y1 + 30);

                    g1.DrawLine(p, new Point(x1 + 40, y1 + 30), new Point(x2 + 40, y2 + 30));
                    g2.DrawLine(p, new Point(x1 + 40, y1 + 30), new Point(x2 + 40, y2 + 30));
                    g3.DrawLine(p, new Point(x1 + 40, y1 + 30), new Point(x2 + 40, y2 + 30));
                    g4.DrawLine(p, new Point(x1 + 40, y1 + 30), new Point(x2 + 40, y2 + 30));

                    coordinatesX.Add(x1 + 40);
                    coordinatesY.Add(y1 + 30);
                }
            }
            p.Dispose();

            // Only second-layer planes are filled, after their edges are drawn.
            if (secondLayer)
            {
                // Värjätään alue
                Brush b = GetBrushColor(polygon);
                g1.FillPolygon(b, polygon);
                g2.FillPolygon(b, polygon);
                g3.FillPolygon(b, polygon);
                g4.FillPolygon(b, polygon);
                b.Dispose();
            }

            // This sentinel closes the layer. Second-layer calls append after it, so the lists are
            // only renewed by a first-layer call.
            coordinatesX.Add(999);
            coordinatesY.Add(999);
        }

        public static Brush GetBrushColor(Point[] polygon)
        {
            // Colour follows the first edge in screen coordinates. Down by more than 1 px gives
            // DodgerBlue; rightward or up gives LightSkyBlue; leftward and nearly level gives
            // DodgerBlue. The 1 px margin absorbs rounding. At least two points are needed. For
            // example, (40,30)->(40,530) gives DodgerBlue and (40,530)->(780,530) gives
            // LightSkyBlue.
            Pen p;
            if (polygon[1].Y - polygon[0].Y > 1)
            {
                p = new Pen(Color.DodgerBlue, 2);
            }
            else
            {
                if (polygon[1].X >= polygon[0].X || polygon[1].Y - polygon[0].Y < -1)
                    p = new Pen(Color.LightSkyBlue, 2);
                else
                    p = new Pen(Color.DodgerBlue, 2);
            }
            // The caller disposes the returned brush.
            Brush b = p.Brush;
            p.Dispose();
            return b;
        }

        public static void PlaceFields(List<TSG.Point> roofContour)
        {
            // These lists are reset here, so PlaceFieldsForSecondLayer must come after this call.
            // Bounds and orientation come from the last DrawImage(false).
            fieldCoordinatesX = new List<int>();
            fieldCoordinatesY = new List<int>();
            double xStep = 740 / contourWidth;
            double yStep = 500 / contourHeight;
            // Muutetaan roofContour 2D pisteiksi
            Point[] points = new Point[roofContour.Count];
            if (horizontal)
            {
                contourWidth = GetContourHeight(roofContour, ref contourStartY);
                contourHeight = GetContourWidth(roofContour, ref contourStartX);
                yStep = 740 / contourWidth;
                xStep = 500 / contourHeight;
            }
            // Sijoitetaan paikat kartalle
            mainForm.FillLists(true);
            for (int i = 0; i < roofContour.Count; i++)
            {
                int j = (i + 1) % roofContour.Count;
                TSG.Point p1 = roofContour[i];
                TSG.Point p2 = roofContour[j];

                int x1, x2, y1, y2;
                Convert3dTo2d(p1, p2, xStep, yStep, out x1, out x2, out y1, out y2);

                // Edge midpoint without the 40/30 offset, which SetFields adds.
                int x3 = (x1 + x2) / 2;
                int y3 = (y1 + y2) / 2;

                if (horizontal)
                {
                    fieldCoordinatesX.Add(y3);
                    fieldCoordinatesY.Add(x3);
                    // Muutetaan roofContourinkin kilikoordinaatit
                    points[i] = new Point(y1 + 40, x1 + 30);
                }
                else
                {
                    fieldCoordinatesX.Add(x3);
                    fieldCoordinatesY.Add(y3);
                    points[i] = new Point(x1 + 40, y1 + 30);
                }

            }
            // Ends the first-layer edges. Later fields are numbered from the edge count onward,
            // e.g. 4 for a rectangle.
            fieldCoordinatesX.Add(999);
            fieldCoordinatesY.Add(999);
            mainForm.SetCornerTypePositions(points);
            mainForm.SetRoofOverlapPositions(points);
        }

        /// <summary>
        /// Must follow PlaceFields, which creates the lists. The field's index is the count of
        /// earlier non-sentinel entries; listing it in indexes sends it to map 1. For example,
        /// (0,4000)-(12000,4000) on 12000x8000 lands at (410,280).
        /// </summary>
        public static void PlaceFieldsForSecondLayer(TSG.Point first, TSG.Point second, string indexes)
        {
            // Only the last call's indexes are kept.
            indexesMap2 = indexes;
            double xStep = 740 / contourWidth;
            double yStep = 500 / contourHeight;

            if (horizontal)
            {
                yStep = 740 / contourWidth;
                xStep = 500 / contourHeight;
            }

            int x1, x2, y1, y2;
            Convert3dTo2d(first, second, xStep, yStep, out x1, out x2, out y1, out y2);

            int x3 = (x1 + x2) / 2;
            int y3 = (y1 + y2) / 2;
            if (horizontal)
            {
                fieldCoordinatesX.Add(y3);
                fieldCoordinatesY.Add(x3);
            }
            else
            {
                fieldCoordinatesX.Add(x3);
                fieldCoordinatesY.Add(y3);
            }
        }

        public static void PlacePeakMark(TSG.Point peak, int peakIndex, string sides)
        {
            double xStep = 740 / contourWidth;
            double yStep = 500 / contourHeight;

            Font f = new Font(StringResolver.GetString(4446), 16);
            Pen p = new Pen(Color.Black, 3);

            if (horizontal)
            {
                yStep = 740 / contourWidth;
                xStep = 500 / contourHeight;
            }

            // Only the first point's result is used.
            TSG.Point unused = new TSG.Point();
            int x1, x2, y1, y2;
            Convert3dTo2d(peak, unused, xStep, yStep, out x1, out x2, out y1, out y2);

            if (horizontal)
            {
                // The label is one-based, so peakIndex 0 draws "H1". The text sits 20 px right of
                // the projected point without the 40/30 offset; peak (6000,4000) on 12000x8000
                // draws at (390,250). Only map 0 gets it.
                g1.DrawString("H" + (peakIndex + 1).ToString(), f, p.Brush, new PointF(y1 + 20, x1));
                mainForm.PlacePeakMark(y1, x1, peakIndex, sides);
            }
            else
            {
                g1.DrawString("H" + (peakIndex + 1).ToString(), f, p.Brush, new PointF(x1 + 20, y1));
                mainForm.PlacePeakMark(x1, y1, peakIndex, sides);
            }
            f.Dispose();
            p.Dispose();
        }

        public static void ClearSides()
        {
            mainForm.ClearSides();
        }

        public static void DrawContourToGUI()
        {
            if (indexesMap2 == null)
            {
                // Split on null would throw.
                indexesMap2 = string.Empty;
            }

            // Adds fields without clearing; calling PlaceFields before each call keeps them from
            // doubling.
            List<List<Point>> alfaPoints = mainForm.SetFields(fieldCoordinatesX, fieldCoordinatesY, true, indexesMap2);
            mainForm.SetCoords(coordinatesX, coordinatesY);
            for (int i = 0; i < alfaPoints.Count; i++)
            {
                foreach (Point p in alfaPoints[i])
                {
                    if (i == 0)
                    {
                        // Map 0 fields get their alfa on map 0's bitmap, and map 1 fields on map
                        // 1's.
                        mainForm.DrawAlfa(ref g1, p);
                    }
                    else
                    {
                        mainForm.DrawAlfa(ref g2, p);
                    }
                }
            }

            // Hands the bitmaps to the form, which disposes them when replaced.
            mainForm.Draw(map, rotatedMap, rotatedMap180, rotatedMap270);
        }

        static void Convert3dTo2d(TSG.Point p1, TSG.Point p2, double xStep, double yStep, out int x1, out int x2, out int y1, out int y2)
        {
            x1 = (int)Math.Round((p1.X * xStep) - (contourStartX * xStep));
            // Upright contours flip Y so model Y grows upward on screen.
            y1 = (int)Math.Round((contourHeight * yStep) - (p1.Y * yStep) + (contourStartY * yStep));

            x2 = (int)Math.Round((p2.X * xStep) - (contourStartX * xStep));
            y2 = (int)Math.Round((contourHeight * yStep) - (p2.Y * yStep) + (contourStartY * yStep));

            // Turned contours are not flipped: model Y grows rightward and model X downward.
            // Triangle (0,0),(8000,0),(0,12000) maps to (40,30),(40,530),(780,30).
            if (horizontal)
            {
                y1 = (int)Math.Round(p1.Y * yStep - (contourStartY * yStep));
                y2 = (int)Math.Round(p2.Y * yStep - (contourStartY * yStep));
            }
        }

        static double GetContourHeight(List<TSG.Point> roofContour, ref double contourStartY)
        {
            double contourEndY = Double.MinValue;

            // Selvitetään kontourin pituus
            foreach (TSG.Point p in roofContour)
            {
                if (Compare.LT(p.Y, contourStartY))
                {
                    contourStartY = p.Y;
                }
                if (Compare.GT(p.Y, contourEndY))
                {
                    contourEndY = p.Y;
                }
            }
            return contourEndY - contourStartY;
        }

        static double GetContourWidth(List<TSG.Point> roofContour, ref double contourStartX)
        {
            double contourEndX = Double.MinValue;

            // Selvitetään kontourin pituus
            foreach (TSG.Point p in roofContour)
            {
                if (Compare.LT(p.X, contourStartX))
                {
                    contourStartX = p.X;
                }
                if (Compare.GT(p.X, contourEndX))
                {
                    contourEndX = p.X;
                }
            }
            return contourEndX - contourStartX;
        }

    }
}
