using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Torlafen.ExternMap;
using Xunit;

namespace Torlafen.Tests
{
    public class ExternMapTests
    {
        static RectangleD Box(double x1, double y1, double x2, double y2)
        {
            var r = new RectangleD();
            r.LeftUperCorner.X = x1; r.LeftUperCorner.Y = y1;
            r.RightDownCorner.X = x2; r.RightDownCorner.Y = y2;
            return r;
        }

        [Fact]
        public void ExternMapDS_SaveToFile_ThenInitAndGet_ReturnObjects()
        {
            var layers = new Dictionary<int, MapDigLayer>
            {
                { 1, new MapDigLayer { ID = 1, Name = "Drogi" } },
                { 2, new MapDigLayer { ID = 2, Name = "Opisy" } },
            };
            // Region: x 20..24, y 54..50 (scaled by 1e6), split into 4x4 cells.
            var region = new Rectangle(20000000, 54000000, 4000000, 4000000);

            var road = new LineDigObject { ID = 10, LayerID = 1, Zoom = 8, Color = Color.Red, LineType = DashStyle.Dash, Width = 3 };
            road.Rect = Box(20.1, 53.9, 20.2, 53.8);
            road.Start.X = 20.1; road.Start.Y = 53.9; road.Stop.X = 20.2; road.Stop.Y = 53.8;
            var label = new TextDigObject { ID = 11, LayerID = 2, Zoom = 14, Text = "Warszawa" };
            label.Rect = Box(21.0, 52.3, 21.1, 52.2);
            var objs = new Dictionary<long, MapDigObject> { { 10, road }, { 11, label } };

            using (var dir = new TempDir())
            {
                string file = dir.File("map.bin");
                ExternMapDS.SaveToFile(file, layers, region, objs);

                var map = new ExternMapDS();
                Assert.True(map.Init(file));
                Assert.Equal(file, map.MapFile);
                Assert.Equal(new[] { "Drogi", "Opisy" }, map.Layers.Select(l => l.Name).ToArray());
                Assert.Equal(20.0, map.MapRegion.LeftUperCorner.X, 6);
                Assert.Equal(50.0, map.MapRegion.RightDownCorner.Y, 6);

                var view = Box(20, 54, 24, 50);
                // An object shows from its own zoom up to 18.
                Assert.Empty(map.Get(7, view));
                var at10 = map.Get(10, view);
                var line = Assert.IsType<LineDigObject>(Assert.Single(at10));
                Assert.Equal(3, line.Width);
                Assert.Equal(53.8, line.Stop.Y);
                Assert.Equal(Color.Red.ToArgb(), line.Color.ToArgb());
                Assert.Equal(DashStyle.Dash, line.LineType);
                // The road lies in the first of the 4x4 cells: region 5.
                Assert.Equal(5, line.RegionID);

                var at15 = map.Get(15, view);
                Assert.Equal(2, at15.Count);
                Assert.Equal("Warszawa", at15.OfType<TextDigObject>().Single().Text);
                Assert.Equal(new long[] { 11 }, map.Get(15, view, new List<MapDigLayer> { layers[2] }).Select(o => o.ID).ToArray());

                Assert.False(new ExternMapDS().Init(dir.File("missing.bin")));
            }
        }
    }
}
