/*
 * Exercises DispNumManager against a real SQLite file. xUnit builds a new instance for each test,
 * so each test starts from its own empty database under a fresh file name, and Dispose removes
 * that file. The tests insert rows, then check ids, reads, updates, counts, paging order and the
 * delete calls through the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Managers.SQLiteManagers;
using Garretor.Repositories;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    /// <summary>
    /// DispNumManager on the Repository stand-in over a temporary SQLite file.
    /// </summary>
    public class DispNumManagerTests : IDisposable
    {
        private readonly string _dbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly DispNumManager _manager;

        public DispNumManagerTests()
        {
            _manager = new DispNumManager(new Repository(new SQLiteFreeSql("Data Source=" + _dbFile)));
        }

        public void Dispose()
        {
            // Pooled connections keep the file open; clearing the pools first lets File.Delete
            // remove it.
            SqliteConnection.ClearAllPools();
            File.Delete(_dbFile);
        }

        private async Task<List<DispNumEntity>> InsertItemsAsync(params string[] names)
        {
            // Every helper row gets ItemFormat "log", which the trimming test's predicate selects
            // while its "cfg" row stays out.
            var items = names.Select(name => new DispNumEntity { ItemName = name, ItemFormat = "log" }).ToList();
            await _manager.InsertManyAsync(items);
            return items;
        }

        private async Task<string[]> NamesByIdAsync()
        {
            // Ordering by Id ascending gives insertion order, since the identity key grows with
            // each insert.
            var (list, _) = await _manager.GetListAndCountAsync(r => true, orderBy => orderBy.OrderBy(r => r.Id));
            return list.Select(r => r.ItemName).ToArray();
        }

        [Fact]
        public async Task StoresUpdatesAndReadsBack()
        {
            var flow = new DispNumEntity { ItemName = "Flow", ItemDecimal = "2" };
            await _manager.InsertAsync(flow);
            var volume = (await InsertItemsAsync("Volume"))[0];

            Assert.True(volume.Id > flow.Id);
            Assert.Equal("2", (await _manager.GetAsync(flow.Id)).ItemDecimal);
            Assert.Equal(volume.Id, (await _manager.GetAsync(r => r.ItemName == "Volume")).Id);
            // No row has the id after the newest one, so the read returns null rather than
            // throwing.
            Assert.Null(await _manager.GetAsync(volume.Id + 1));

            flow.ItemRemarks = "checked";
            await _manager.UpdateAsync(flow);
            volume.ItemName_en = "volume";
            await _manager.UpdateManyAsync(new List<DispNumEntity> { volume });

            Assert.Equal("checked", (await _manager.GetAsync(flow.Id)).ItemRemarks);
            Assert.Equal("volume", (await _manager.GetAsync(volume.Id)).ItemName_en);
            Assert.Equal(2, await _manager.GetCountAsync(r => true));
            Assert.Equal(1, await _manager.GetCountAsync(r => r.ItemDecimal == "2"));
        }

        [Fact]
        public async Task ListsAPageNewestFirstWithTheTotal()
        {
            await InsertItemsAsync("a", "b", "c", "d", "e");

            // Rows a to e get ids 1 to 5, so newest first they read e, d, c, b, a. Page 2 of size
            // 2 skips e and d and returns c and b, while total still counts all 5 rows.
            var (page, total) = await _manager.GetListAndCountAsync(2, 2);
            Assert.Equal(5, total);
            Assert.Equal(new[] { "c", "b" }, page.Select(r => r.ItemName));
            Assert.Equal(new[] { "e", "d" }, (await _manager.GetListAsync(1, 2)).Select(r => r.ItemName));

            var (filtered, count) = await _manager.GetListAndCountAsync(r => r.ItemName != "a", orderBy => orderBy.OrderBy(r => r.Id));
            Assert.Equal(4, count);
            Assert.Equal(new[] { "b", "c", "d", "e" }, filtered.Select(r => r.ItemName));
        }

        [Fact]
        public async Task DeletesByIdByIdsAndByPredicate()
        {
            var items = await InsertItemsAsync("a", "b", "c", "d", "e");

            await _manager.DeleteAsync(items[0].Id);
            await _manager.DeleteManyAsync(new List<long> { items[1].Id, items[2].Id });
            await _manager.DeleteAsync(r => r.ItemName == "d");

            Assert.Equal(new[] { "e" }, await NamesByIdAsync());
        }

        [Fact]
        public async Task InsertAndDeleteKeepsOnlyTheNewestMatchingRows()
        {
            await _manager.InsertAsync(new DispNumEntity { ItemName = "config", ItemFormat = "cfg" });
            await InsertItemsAsync("a", "b", "c", "d");

            // After this insert there are five "log" rows, a to e, and only the three newest, c, d
            // and e, are kept; the "cfg" row does not match the predicate and survives.
            await _manager.InsertAndDeleteAsync(new DispNumEntity { ItemName = "e", ItemFormat = "log" }, r => r.ItemFormat == "log", 3);
            Assert.Equal(new[] { "config", "c", "d", "e" }, await NamesByIdAsync());

            // With exactly three matching rows left, trimming to three removes nothing, so four
            // rows remain.
            await _manager.DeleteAsyncByConfig(r => r.ItemFormat == "log", 3);
            Assert.Equal(4, await _manager.GetCountAsync(r => true));
        }
    }
}
