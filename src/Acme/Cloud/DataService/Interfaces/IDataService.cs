namespace Acme.Cloud.DataService.Interfaces
{
    /// <summary>
    /// Values and objects kept by key so that they outlive a run.
    /// </summary>
    public interface IDataService
    {
        bool Has(string key);
        void SetString(string key, string value);
        void SetObject(string key, object value);
        /// <summary>
        /// The object kept under key, or null when there is none.
        /// </summary>
        T GetObject<T>(string key);
        /// <summary>
        /// Writes what was kept to storage.
        /// </summary>
        void Save();
    }
}
