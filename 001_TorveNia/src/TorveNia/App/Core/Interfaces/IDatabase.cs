/*
 * Declares async storage for items of one type: read all, read one by int id, save, delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TorveNia.App.Core.Interfaces
{
    public interface IDatabase<T>
    {
        Task<List<T>> GetAllAsync();

        Task<T> GetAsync(int id);

        Task<int> SaveAsync(T item);

        Task<int> DeleteAsync(T item);
    }
}
