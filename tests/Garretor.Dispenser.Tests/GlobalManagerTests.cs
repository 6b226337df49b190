/*
 * Checks GlobalManager's config saving and its manager registry on the shared singleton, so the
 * class runs in the serial GlobalManager collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Garretor.Dispenser.Managers.SQLiteManagers;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    [Collection(GlobalManagerCollection.Name)]
    public class GlobalManagerTests
    {
        [Fact]
        public async Task SaveConfigWritesTheSectionAndKeepsTheOthers()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            // SaveConfig rewrites the appsettings.json in the output folder, so its text is kept
            // here and written back in finally for later tests.
            var original = File.ReadAllText(path);
            try
            {
                var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
                var dispConfig = configuration.GetSection("DispConfig").Get<DispConfig>();
                await GlobalManager.Instance.SettingManager(configuration, dispConfig, null, null, null);

                dispConfig.EquipID = "DISP-42";
                dispConfig.Work.NightWork.EndTime = "07:30";
                GlobalManager.Instance.SaveConfig();

                var saved = JsonNode.Parse(File.ReadAllText(path));
                Assert.Equal("DISP-42", (string)saved["DispConfig"]["EquipID"]);
                Assert.Equal("07:30", (string)saved["DispConfig"]["Work"]["NightWork"]["EndTime"]);
                // The ConnectionStrings section is not part of DispConfig, and it must survive the
                // rewrite unchanged.
                Assert.Equal("Data Source=disp.db", (string)saved["ConnectionStrings"]["Disp"]);

                // Binding afresh from the instance's Configuration shows it was reloaded from the
                // new file, not just that the object changed in memory.
                var rebound = GlobalManager.Instance.Configuration.GetSection("DispConfig").Get<DispConfig>();
                Assert.Equal("DISP-42", rebound.EquipID);
                Assert.Equal("07:30", rebound.Work.NightWork.EndTime);
                Assert.Equal(dispConfig.Page.PageSizeList, rebound.Page.PageSizeList);
            }
            finally
            {
                File.WriteAllText(path, original);
            }
        }

        [Fact]
        public void GetManagerReturnsTheRegisteredManager()
        {
            var manager = new DispNumManager(GlobalManager.Instance.Repository);
            // A key unlikely to be used elsewhere keeps this registration apart from others on the
            // shared instance.
            GlobalManager.Instance.InstantiateManager("GlobalManagerTests.DispNumManager", manager);

            Assert.Same(manager, GlobalManager.Instance.GetManager<DispNumManager>("GlobalManagerTests.DispNumManager"));
            // An unregistered key throws KeyNotFoundException rather than returning null.
            Assert.Throws<KeyNotFoundException>(() => GlobalManager.Instance.GetManager<DispNumManager>("GlobalManagerTests.Unknown"));
        }
    }
}
