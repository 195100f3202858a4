/*
 * Stored row for a PDF document: title, source URL and file name, keyed by an auto-incremented Id.
 */
using SQLite;
namespace TorveNia.App.Core.Entities
{
    public class PDFDocument
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Title { get ; set; }
        public string Url { get; set; }
        public string Filename { get; set; }
    }
}
