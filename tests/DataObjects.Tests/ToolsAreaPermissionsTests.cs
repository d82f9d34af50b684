/*
 * Covers Tools conversions of time, location, numbers and checksums, and AreaTester hit tests for
 * circles, lines and polygons. It also covers Permissions mapping between user right levels with
 * form rights and the EPermissions flags, plus a User record round trip.
 */
using System;
using System.Collections.Generic;
using DataObjects;
using Torlafen.DataTypes;
using Xunit;

namespace DataObjects.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void MyCarTimeAndLocationConversions()
        {
            // 3600.7 s after UTCStart: ToMyCarTime truncates to whole seconds, 3600, while the
            // long form counts milliseconds, 3600700, and converts back exactly.
            DateTime t = Tools.UTCStart.AddSeconds(3600.7);
            Assert.Equal(3600, Tools.ToMyCarTime(t));
            Assert.Equal(Tools.UTCStart.AddSeconds(3600), Tools.FromMyCarTime(3600));
            Assert.Equal(3600700L, Tools.ToMyCarTimeLong(t));
            Assert.Equal(t, Tools.FromMyCarTimeLong(3600700L));
            // Times before UTCStart give negative values: one minute before is -60.
            Assert.Equal(-60, Tools.ToMyCarTime(Tools.UTCStart.AddMinutes(-1)));

            int loc = Tools.ToMyCarLocation(52.3);
            // The integer location brings 52.3 back to within 9 decimal places.
            Assert.Equal(52.3, Tools.FromMyCarLocation(loc), 9);
            Assert.Equal(Tools.ToMyCarLocation(Tools.DefaultDoubleLocation), Tools.DefaultMyCarLocation);
            Assert.True(Tools.IsCorrectLocation(52.3, 21.0));
            // A coordinate equal to DefaultDoubleLocation makes the location count as not correct.
            Assert.False(Tools.IsCorrectLocation(52.3, Tools.DefaultDoubleLocation));
        }

        [Fact]
        public void NumbersParseWithCommaOrDotAndChecksumIsAByteSum()
        {
            Assert.Equal(3.14, Tools.GetDoubleSafe("3,14"), 9);
            Assert.Equal(-2.5, Tools.GetDoubleSafe("-2.5"), 9);
            // Unparsable text gives the supplied fallback, and an empty string gives 0.
            Assert.Equal(7.0, Tools.GetDoubleSafeD("abc", 7.0));
            Assert.Equal(0.0, Tools.GetDoubleSafe(""));

            // 1 + 2 + 255 = 258 shows that the sum is returned in full and not cut to a byte; null
            // gives 0.
            Assert.Equal(258, Tools.CalcSC(new byte[] { 1, 2, 255 }));
            Assert.Equal(0, Tools.CalcSC(null));
        }
    }

    public class AreaTesterTests
    {
        /// <summary>
        /// The params list is read as latitude, longitude pairs, and each pair is passed to
        /// AreaPointObj reversed, second value first, after the point's index.
        /// </summary>
        static Area MakeArea(int type, double tolerance, params double[] latLon)
        {
            var a = new Area { IdAreaType = (short)type, Tolerance = tolerance };
            for (int i = 0; i < latLon.Length; i += 2)
                a.Points.Add(new AreaPointObj(i / 2, latLon[i + 1], latLon[i]));
            return a;
        }

        [Fact]
        public void CircleLinePolygonAndPointsOutside()
        {
            // Circle: centre, then a point on the rim about 1.1 km north.
            Area circle = MakeArea(AreaTester.circle, 0, 52.0, 21.0, 52.01, 21.0);
            // The rim point 0.01 degrees north gives a radius of about 1.1 km, so 52.005 is inside
            // and 52.02 outside.
            Assert.True(AreaTester.InArea(circle, 52.005, 21.0));
            Assert.False(AreaTester.InArea(circle, 52.02, 21.0));

            // Line west to east with 100 m tolerance: 55 m beside it is in; 1.1 km beside it or
            // past its end is out.
            Area line = MakeArea(AreaTester.line, 100, 52.0, 21.0, 52.0, 21.1);
            Assert.True(AreaTester.InArea(line, 52.0005, 21.05));
            // 0.0002 degrees of longitude past the east end is about 14 m at latitude 52, still
            // inside the 100 m tolerance around the end point.
            Assert.True(AreaTester.InArea(line, 52.0, 21.1002));
            Assert.False(AreaTester.InArea(line, 52.01, 21.05));
            Assert.False(AreaTester.InArea(line, 52.0, 21.2));
            // The same south to north.
            Area northward = MakeArea(AreaTester.line, 100, 52.0, 21.0, 52.1, 21.0);
            Assert.True(AreaTester.InArea(northward, 52.05, 21.0005));
            Assert.False(AreaTester.InArea(northward, 52.2, 21.0));

            Area square = MakeArea(AreaTester.polygon, 0, 52.0, 21.0, 52.0, 21.1, 52.1, 21.1, 52.1, 21.0);
            Assert.True(AreaTester.InArea(square, 52.05, 21.05));
            Assert.False(AreaTester.InArea(square, 52.05, 21.2));
            Assert.False(AreaTester.InArea(square, 52.2, 21.05));

            // A triangle: a point in the square's corner that the triangle cuts off is outside.
            Area triangle = MakeArea(AreaTester.polygon, 0, 52.0, 21.0, 52.0, 21.1, 52.1, 21.0);
            Assert.True(AreaTester.InArea(triangle, 52.02, 21.02));
            // The triangle's long side runs from (52.0, 21.1) to (52.1, 21.0); 52.02, 21.02 lies
            // on the inner side of it and 52.09, 21.09 beyond it.
            Assert.False(AreaTester.InArea(triangle, 52.09, 21.09));
        }

        [Fact]
        public void ShapesWithTooFewPointsOrAnUnknownTypeHoldNothing()
        {
            // A one-point circle, a two-point polygon, a one-point line and shape type 7 each hold
            // nothing, even for a point on a given vertex or between them.
            Assert.False(AreaTester.InArea(MakeArea(AreaTester.circle, 0, 52.0, 21.0), 52.0, 21.0));
            Assert.False(AreaTester.InArea(MakeArea(AreaTester.polygon, 0, 52.0, 21.0, 52.1, 21.1), 52.05, 21.05));
            Assert.False(AreaTester.InArea(MakeArea(AreaTester.line, 1000, 52.0, 21.0), 52.0, 21.0));
            Assert.False(AreaTester.InArea(MakeArea(7, 0, 52.0, 21.0, 52.01, 21.0), 52.0, 21.0));
            // One degree of latitude comes out as 111.12, so PointsDistance returns kilometres.
            Assert.Equal(111.12, AreaTester.PointsDistance(52.0, 21.0, 53.0, 21.0), 6);
        }
    }

    public class PermissionsTests
    {
        /// <summary>
        /// The low 16 bits are the flags these tests treat as form permissions.
        /// </summary>
        const EPermissions AllFormFlags = (EPermissions)0xFFFF;

        [Fact]
        public void RightLevelsMapToMyCarPermissions()
        {
            var none = new Dictionary<int, EObjectRights>();
            // Forms not listed default to Access, except the device list.
            Assert.Equal(AllFormFlags & ~EPermissions.Devices, Permissions.PrivilagesToMyCar(EUserRightLevel.usrClient, none));
            Assert.Equal(AllFormFlags & ~EPermissions.Devices, Permissions.PrivilagesToMyCar(EUserRightLevel.usrTrial, none));

            var forms = new Dictionary<int, EObjectRights>
            {
                { (int)EGaltavanForms.FCardCars_________, EObjectRights.Deny },
                { (int)EGaltavanForms.FListDevices______, EObjectRights.Access },
            };
            // For a viewer, Deny on the car card clears Vehicles, and Access on the device list
            // sets Devices.
            EPermissions p = Permissions.PrivilagesToMyCar(EUserRightLevel.usrViewer, forms);
            Assert.Equal(EPermissions.None, p & EPermissions.Vehicles);
            Assert.Equal(EPermissions.Devices, p & EPermissions.Devices);

            // Admin and event log API levels get every bit whatever the form rights say;
            // NotDefined gets none.
            Assert.Equal((EPermissions)uint.MaxValue, Permissions.PrivilagesToMyCar(EUserRightLevel.usrAdmin, forms));
            Assert.Equal((EPermissions)uint.MaxValue, Permissions.PrivilagesToMyCar(EUserRightLevel.usrEventLogApi, forms));
            Assert.Equal(EPermissions.None, Permissions.PrivilagesToMyCar(EUserRightLevel.NotDefined, none));
        }

        [Fact]
        public void PermissionsSurviveTheWayBackToFormRights()
        {
            EPermissions p = EPermissions.Vehicles | EPermissions.Devices | EPermissions.RepVat;
            // Converting back gives 16 form entries, and passing them in with the supervisor level
            // restores exactly the original flags.
            Dictionary<int, EObjectRights> forms = Permissions.PrivilagesFromMyCar(p);
            Assert.Equal(16, forms.Count);
            Assert.Equal(EObjectRights.Access, forms[(int)EGaltavanForms.EPP_PO____________]);
            Assert.Equal(EObjectRights.Deny, forms[(int)EGaltavanForms.ECO_PO____________]);
            Assert.Equal(p, Permissions.PrivilagesToMyCar(EUserRightLevel.usrSuperVisor, forms));
        }

        [Fact]
        public void UserRecordRoundTrip()
        {
            var u = new User { IdUser = 1, IdOwner = 2, UserLevel = EUserRightLevel.usrDealer, IdPerson = 3, Name = "Jan", LastName = "Nowak", Permissions = EPermissions.RepEcoSafe | EPermissions.Areas, Login = "jnowak" };
            User r = RecordsRoundTripTests.RoundTrip(u);
            // Comparing two arrays checks every field in one assertion and shows the whole record
            // when one field differs.
            Assert.Equal(new object[] { 1, 2, EUserRightLevel.usrDealer, 3, "Jan", "Nowak", EPermissions.RepEcoSafe | EPermissions.Areas, "jnowak" },
                         new object[] { r.IdUser, r.IdOwner, r.UserLevel, r.IdPerson, r.Name, r.LastName, r.Permissions, r.Login });
        }
    }
}
