/*
 * Creates or drops one table per database item type. The types are found by reflection as every
 * concrete, non-interface type in the IDbItem assembly that implements IDbItem. Destroying the
 * database is passed on to the connection factory.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class DatabaseInitialize
    {
        private readonly IDatabaseConnectionFactory _connectionFactory;


        public DatabaseInitialize(IDatabaseConnectionFactory connection)
        {
            _connectionFactory = connection;
        }


        public IEnumerable<string> CreateTables()
        {
            var connection = _connectionFactory.Create();
            foreach (var type in GetDbItemTypes())
            {
                connection.CreateTable(type);
            }
            // Returns the table names of every mapping the connection holds, which may include
            // tables mapped before this call.
            return connection.TableMappings.Select(t => t.TableName).ToList();
        }


        public void DestroyDatabase()
        {
            _connectionFactory.DestroyDatabaseFile();
        }


        public void DropTables()
        {
            var connection = _connectionFactory.Create();
            // The parameterless DropTable method is looked up once and closed over each item type,
            // because the types are only known at run time.
            var method = connection.GetType().GetRuntimeMethod("DropTable", new Type[0]);
            foreach (var type in GetDbItemTypes())
            {
                method.MakeGenericMethod(type).Invoke(connection, new object[] { });
            }
        }


        static IEnumerable<Type> GetDbItemTypes()
        {
            return typeof(IDbItem).GetTypeInfo().Assembly.DefinedTypes.Where(t => t.ImplementedInterfaces.Any(i => i == typeof(IDbItem)))
                                .Where(t => !t.IsAbstract).Where(t => !t.IsInterface).Select(t => t.AsType()).ToList();
        }
    }
}
