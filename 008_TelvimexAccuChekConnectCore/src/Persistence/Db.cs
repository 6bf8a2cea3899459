/*
 * Holds a shared sentinel id, zero, for entities that have no database row yet.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public static class Db
    {
        public const int IdNotSaved = 0;
    }
}
