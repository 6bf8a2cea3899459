/*
 * Contract for a key-value store holding int or string values, where each operation reports
 * success as a bool.
 */
namespace Telvimex.BLELib.Gatt
{
    public interface IPersistStore
    {

        bool Set(string key, int value);

        bool Set(string key, string value);

        bool TryGet(string key, out int i); 

        bool TryGet(string key, out string i);

        bool Contains(string key);

        bool Delete(string key);

        bool ClearData();
    }
}
