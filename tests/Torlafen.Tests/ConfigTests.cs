using System;
using System.Collections.Generic;
using ElteRo.GlobalConfiguration.Connections;
using Torlafen.DataTypes;
using Torlafen.FuelAgregationDefs;
using Torlafen.Utils.GlobalConfiguration;
using Torlafen.Utils.GlobalConfiguration.Connections;
using Xunit;

namespace Torlafen.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void FuelAlgXMLConfig_ValuesPutSavedLoadedAndReadBack()
        {
            var main = new MainParams(250f, 10, true);
            main.PowerFilter = new PowerFilter(3, 11.5f);
            main.MoveFilter = new MoveFilter(4, ParamTypes.Binary, 0.5f);
            main.WorkFilter = new WorkFilter(6, ParamTypes.Binary, 1.25f, 0.5f);
            var adv = new AdvancedParams(AggAccuracy.Medium);
            // A value set by hand moves the preset to Other.
            var grade = new GradeParams(AggAccuracy.Low) { ValueError = 0.375f };
            var summary = new GradeSummaryParams(MatrixType.UserDefined, MovePriorityType.NoMovePriority);
            summary.AcceptMatrix[2, 3] = AcceptFuelChange.Accepted;
            summary.AcceptMatrix[4, 0] = AcceptFuelChange.UserDiscard;

            using (var dir = new TempDir())
            {
                string file = dir.File("fuel.xml");
                var cfg = new FuelAlgXMLConfig("FuelAlg");
                cfg.InitDocument();
                cfg.PutMainParams(main);
                cfg.PutAdvacedParams(adv);
                cfg.PutGradeParams(grade);
                cfg.PutGradeSummary(summary);
                cfg.SaveToFile(file);

                var back = new FuelAlgXMLConfig("FuelAlg");
                Assert.True(back.LoadFromFile(file));
                back.Load();
                MainParams m = back.MainParameters;
                Assert.True(m.AutoParams);
                Assert.Equal(250f, m.Capacity);
                Assert.Equal(10, m.MeasureInterval);
                Assert.Equal(main.LevelSize, m.LevelSize);
                Assert.Equal(main.ChangePoints, m.ChangePoints);
                Assert.Equal(main.ChangeThreshold, m.ChangeThreshold);
                Assert.Equal(main.LevelAccuracy, m.LevelAccuracy, 3);
                Assert.Equal(3, m.PowerFilter.VoltageId);
                Assert.Equal(11.5f, m.PowerFilter.VoltageLevel);
                Assert.Equal(4, m.MoveFilter.MoveParamId);
                Assert.Equal(ParamTypes.Binary, m.MoveFilter.ParamType);
                Assert.Equal(0.5f, m.MoveFilter.MoveValue);
                Assert.Equal(6, m.WorkFilter.WorkParamId);
                Assert.Equal(1.25f, m.WorkFilter.WorkValue);
                Assert.Equal(0.5f, m.WorkFilter.WorkTime);

                Assert.Equal(AggAccuracy.Medium, back.AdvancedParameters.SummaryAccuracy);
                Assert.Equal(2, back.AdvancedParameters.BreakCount);
                Assert.Equal(0.1f, back.AdvancedParameters.CommonValue);
                Assert.Equal(AggAccuracy.Other, back.GreadeParameters.GradeAccuracy);
                Assert.Equal(0.375f, back.GreadeParameters.ValueError);
                Assert.Equal(MovePriorityType.NoMovePriority, back.GradeSummary.MovePriority);
                Assert.Equal(AcceptFuelChange.Accepted, back.GradeSummary.AcceptMatrix[2, 3]);
                Assert.Equal(AcceptFuelChange.UserDiscard, back.GradeSummary.AcceptMatrix[4, 0]);
                Assert.StartsWith("<FuelAlg>", back.XmlConfguration);
                // A double is written as it is read back, with a decimal comma.
                back.PutValue("/MainParams/Extra", 1.5);
                Assert.Equal(1.5, back.GetDouble("/MainParams/Extra"));
            }
        }

        [Fact]
        public void MainConfiguration_WrittenToFileAndLoadedBack()
        {
            var cfg = new MainConfiguration
            {
                Server = new ServerConfiguration { Port = 1715, UsingSSL = true, DiagPort = 1716, MMCPort = 1717 },
                Maps = new MapsConfiguration
                {
                    MapCenterAddress = "127.0.0.1", MapCenterPort = 8080,
                    AlternativeMapServers = new List<string> { "127.0.0.1:81", "127.0.0.1:82" },
                    AlternativeMapVersion = new DateTime(2020, 5, 1),
                },
                WebAPI = new WebAPIConfiguration { MainAddress = "http://127.0.0.1:5000/" },
                UpdateServer = new UpdateServerConfiguration { Address = "127.0.0.1", Login = "upd", Password = "secret" },
                UpdateServerHttp = new UpdateHttpServerConfiguration { Address = "http://127.0.0.1:8081/" },
                SMTP = new SMTPConfiguration { Address = "127.0.0.1", Port = 25, ReservePort = 587, ReplyAddress = "noreply@localhost" },
                FormAccess = new[] { "Reports", "Map" },
                Protocol = UpdateProtocol.Http,
            };

            using (var dir = new TempDir())
            {
                string file = dir.File("main.xml");
                cfg.WriteToFile(file);
                MainConfiguration back = MainConfiguration.LoadFromFile(file);
                // Loading closes the file, so it can be written again.
                cfg.WriteToFile(file);

                Assert.Equal(1715, back.Server.Port);
                Assert.True(back.Server.UsingSSL);
                Assert.Equal(1717, back.Server.MMCPort);
                Assert.Equal(new[] { "127.0.0.1:81", "127.0.0.1:82" }, back.Maps.AlternativeMapServers);
                Assert.Equal(new DateTime(2020, 5, 1), back.Maps.AlternativeMapVersion);
                Assert.Null(back.Maps.AlternativeMapTileInCacheDaysLife);
                Assert.Equal("http://127.0.0.1:5000/", back.WebAPI.MainAddress);
                Assert.Equal("secret", back.UpdateServer.Password);
                Assert.Equal("http://127.0.0.1:8081/", back.UpdateServerHttp.Address);
                Assert.Equal(587, back.SMTP.ReservePort);
                Assert.Equal(new[] { "Reports", "Map" }, back.FormAccess);
                Assert.Equal(UpdateProtocol.Http, back.Protocol);

                Assert.Equal(1716, MainConfiguration.DeserializeFormXml(back.SerializeToXml()).Server.DiagPort);
                Assert.Throws<Exception>(() => MainConfiguration.DeserializeFormXml("<Other/>"));
            }
        }
    }
}
