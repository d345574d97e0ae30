// Stand-in for the host CAD program's API: only what the plug-in's code calls.
namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        public double X, Y, Z;

        public Point()
        {
        }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

namespace Tekla.Structures.Dialog
{
}

namespace Tekla.Structures.Plugins
{
}

namespace Tekla.Structures.Model
{
}
