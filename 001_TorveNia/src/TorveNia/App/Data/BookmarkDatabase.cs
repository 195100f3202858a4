/*
 * Bookmark store on a SQLite file, queried asynchronously through one connection. The constructor
 * creates the table and blocks until that finishes, so every later call can assume the table
 * exists.
 */
using SQLite;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using TorveNia.App.Core.Entities;
using TorveNia.App.Core.Interfaces;

namespace TorveNia.App.Data
{
    public class BookmarkDatabase : IDatabase<Bookmark>
    {
        private readonly SQLiteAsyncConnection _database;

        public BookmarkDatabase(string dbPath)
        {
            _database = new SQLiteAsyncConnection(dbPath, true);
            _database.CreateTableAsync<Bookmark>().Wait();
        }

        public Task<List<Bookmark>> GetAllAsync()
        {
            return _database.Table<Bookmark>().ToListAsync();
        }

        public Task<Bookmark> GetAsync(int id)
        {
            return _database.Table<Bookmark>()
                            .Where(i => i.Id == id)
                            .FirstOrDefaultAsync();
        }

        public Task<int> SaveAsync(Bookmark bookmark)
        {
            // A non-zero Id means the row was stored before, so it is updated. Id 0 means a new
            // row, which is inserted and given a key by AutoIncrement.
            if (bookmark.Id != 0)
            {
                return _database.UpdateAsync(bookmark);
            }

            return _database.InsertAsync(bookmark);
        }

        public Task<int> DeleteAsync(Bookmark bookmark)
        {
            return _database.DeleteAsync(bookmark);
        }

        public async Task<bool> IsBookmark(string url)
        {
            // Exact string match on Url: the result is true as soon as one stored bookmark has
            // that URL.
            if (await _database.Table<Bookmark>().Where(i => i.Url == url).FirstOrDefaultAsync() != null)
            {
                return true;
            }
            return false;
        }

    }
}
