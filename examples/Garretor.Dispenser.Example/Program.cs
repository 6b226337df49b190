/*
 * Takes an equipment id and item names from the command line, stores each item as a row in the
 * SQLite database named by the "Disp" connection string, then prints the first page of rows and
 * exports it to DispNum.xlsx beside the program. GlobalManager.Instance is set up first, and the
 * registered DispNumManager, the FTP manager and SaveConfig are all reached through it. The export
 * must be written before the upload, which reads the file from the same folder. The equipment id
 * names the remote folder and is saved into appsettings.json.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Extensions;
using Garretor.Dispenser.Managers.SQLiteManagers;
using Garretor.Repositories;
using Microsoft.Extensions.Configuration;

namespace Garretor.Dispenser.Example
{
    /// <summary>
    /// The calling program's part: loads the settings, joins the library through GlobalManager,
    /// stores each ITEM, lists and exports the first page, uploads it by FTP when enabled and
    /// saves EQUIP_ID.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: EQUIP_ID ITEM...
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            // args[0] is the equipment id, so fewer than two arguments means there is no item to
            // store; exit code 1 marks the usage error.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Garretor.Dispenser.Example EQUIP_ID ITEM...");
                return 1;
            }

            var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
            var dispConfig = configuration.GetSection("DispConfig").Get<DispConfig>();
            var freeSql = new SQLiteFreeSql(configuration.GetConnectionString("Disp"));
            var repository = new Repository(freeSql);
            await GlobalManager.Instance.SettingManager(configuration, dispConfig, freeSql, repository, null);

            GlobalManager.Instance.InstantiateManager(nameof(DispNumManager), new DispNumManager(repository));
            var manager = GlobalManager.Instance.GetManager<DispNumManager>(nameof(DispNumManager));

            foreach (var item in args.Skip(1))
            {
                await manager.InsertAsync(new DispNumEntity { ItemName = item });
            }

            // total counts every stored row, not only this page: with 25 rows and a PageSize of
            // 10, page holds 10 rows and total is 25.
            var (page, total) = await manager.GetListAndCountAsync(1, dispConfig.Page.PageSize);
            Console.WriteLine($"{total} items, newest first:");
            var table = new DataTable();
            table.Columns.Add("Id");
            table.Columns.Add("ItemName");
            table.Columns.Add("RefreshTime");
            foreach (var entity in page)
            {
                Console.WriteLine($"{entity.Id} {entity.ItemName}");
                table.Rows.Add(entity.Id, entity.ItemName, entity.RefreshTime);
            }

            var fileName = "DispNum.xlsx";
            var file = Path.Combine(AppContext.BaseDirectory, fileName);
            ExcelExtension.Export(file, table);
            Console.WriteLine("exported " + file);

            var equipId = args[0];
            if (dispConfig.FTPEnable)
            {
                var uploaded = GlobalManager.Instance.FTPFileStreamManager.FileUpload(AppContext.BaseDirectory, "/" + equipId, fileName);
                Console.WriteLine(uploaded ? $"uploaded to /{equipId}/{fileName}" : "upload failed");
            }

            dispConfig.EquipID = equipId;
            GlobalManager.Instance.SaveConfig();
            Console.WriteLine("EquipID saved: " + equipId);

            return 0;
        }
    }
}
