/*
 * Saves a POI data set with a main category, a subcategory holding two points with a PNG icon, and
 * a second category with no icon. It opens the file again and checks the category tree, the
 * inherited zoom, the icon pixels and the next free ID. GetPOIList is then queried by bounding
 * box, zoom and chosen categories.
 */
using System.Collections.Generic;
using System.Drawing;
using Torlafen.POI;
using Xunit;

namespace Torlafen.Tests
{
    public class PoiTests
    {
        [Fact]
        public void ExternPoiDS_SaveAndOpen_WithPngIcon_ThenGetPOIListByBoxZoomAndCategory()
        {
            // One coloured pixel in a 4x4 bitmap shows that the icon is stored and decoded without
            // loss.
            var icon = new Bitmap(4, 4);
            icon.SetPixel(1, 2, Color.FromArgb(255, 200, 10, 30));

            var ds = new ExternPoiDS();
            var main = new POICategory { ID = 1, Name = "Stacje", IconFile = "fuel.png", Icon = icon, MinZoom = 9, MainCategory = true };
            // No MinZoom is set here; after loading it is 9, taken from the parent.
            var sub = new POICategory { ID = 2, Name = "Orlen", IconFile = "orlen.png", Icon = icon, POIFile = "orlen.xml" };
            sub.POIList.Add(new POI.POI { Name = "Warszawa", Descritpion = "Al. Jerozolimskie", Latitude = 52.2297, Longitude = 21.0122 });
            sub.POIList.Add(new POI.POI { Name = "Kraków", Descritpion = "ul. Wielicka", Latitude = 50.0647, Longitude = 19.9450 });
            main.Categories.Add(sub);
            // A null icon stays null after loading.
            var other = new POICategory { ID = 5, Name = "Parkingi", IconFile = "p.png", Icon = null, MinZoom = 3 };
            ds.Categories.Add(main);
            ds.Categories.Add(other);

            using (var dir = new TempDir())
            {
                string file = dir.File("poi.xml");
                Assert.True(ds.Save(file));

                var loaded = new ExternPoiDS();
                Assert.True(loaded.Open(file));
                Assert.Equal(2, loaded.Categories.Count);
                Assert.Null(loaded.Categories[1].Icon);
                POICategory orlen = loaded.Categories[0].Categories[0];
                Assert.False(orlen.MainCategory);
                // A subcategory takes its parent's minimum zoom.
                Assert.Equal(9, orlen.MinZoom);
                Assert.Equal(4, orlen.Icon.Width);
                Assert.Equal(Color.FromArgb(255, 200, 10, 30).ToArgb(), ((Bitmap)orlen.Icon).GetPixel(1, 2).ToArgb());
                // The highest ID read is 5, so the next unique one is 6.
                Assert.Equal(6, loaded.GetUniqueID());

                var cats = new List<POICategory> { orlen };
                // Box north 53, west 20, south 51, east 22: only Warszawa.
                var found = loaded.GetPOIList(53, 20, 51, 22, 10, cats);
                Assert.Equal("Warszawa", Assert.Single(found).Name);
                Assert.Equal(21.0122, found[0].Longitude, 6);
                // The wider box from 49 to 55 north and 14 to 24 east holds both points.
                Assert.Equal(2, loaded.GetPOIList(55, 14, 49, 24, 10, cats).Count);
                // Below the category's minimum zoom nothing is shown.
                Assert.Empty(loaded.GetPOIList(55, 14, 49, 24, 8, cats));
                // The main category holds no points itself; its subcategories are not searched.
                Assert.Empty(loaded.GetPOIList(55, 14, 49, 24, 10, new List<POICategory> { loaded.Categories[0] }));

                // Opening a file that does not exist returns false.
                Assert.False(new ExternPoiDS().Open(dir.File("none.xml")));
            }
        }
    }
}
