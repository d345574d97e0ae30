/*
 * Reads roof corners from the command line, builds the form, then has DrawContour draw the
 * contour, place fields and push both to the form before the message loop starts.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using TSG = Tekla.Structures.Geometry3d;
#endregion

namespace CS_Roof_generator_Net_m072
{
    static class Program
    {
        // Jokainen argumentti on yksi kontourin kulma "x,y" millimetreinä
        [STAThread]
        static void Main(string[] args)
        {
            List<TSG.Point> roofContour = new List<TSG.Point>();
            foreach (string arg in args)
            {
                // Each argument must hold two comma-separated numbers with a dot as the decimal
                // mark; with fewer parts the parse throws.
                string[] xy = arg.Split(',');
                roofContour.Add(new TSG.Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture), 0));
            }

            CSRoofgeneratorNetm072Form mainForm = new CSRoofgeneratorNetm072Form();
            DrawContour.DrawImage(roofContour, false);
            DrawContour.PlaceFields(roofContour);
            DrawContour.DrawContourToGUI();
            Application.Run(mainForm);
        }
    }
}
