using System;
using System.Configuration;
using System.Linq;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Context;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Mapping.ByCode;

namespace PELDEBEX.ServerCluster.EntityObject
{
    /// <summary>
    /// Builds the NHibernate session factory once, from the connection string named ServerCluster,
    /// mapping every entity class of this assembly by convention: table = class name,
    /// column = property name, Id the Guid key made by guid.comb.
    /// </summary>
    public static class SessionFactoryProvider
    {
        private static readonly Lazy<ISessionFactory> sessionFactory = new Lazy<ISessionFactory>(Build);

        public static ISessionFactory SessionFactory
        {
            get { return sessionFactory.Value; }
        }

        /// <summary>
        /// The session bound to this thread, opened and bound on first use.
        /// </summary>
        public static ISession CurrentSession
        {
            get
            {
                if (!CurrentSessionContext.HasBind(SessionFactory))
                    CurrentSessionContext.Bind(SessionFactory.OpenSession());
                return SessionFactory.GetCurrentSession();
            }
        }

        private static ISessionFactory Build()
        {
            // Every concrete class with a Guid Id is an entity with a table of its own.
            var entityTypes = typeof(SessionFactoryProvider).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetProperty("Id")?.PropertyType == typeof(Guid))
                .ToList();

            var mapper = new ConventionModelMapper();
            mapper.IsEntity((type, declared) => entityTypes.Contains(type));
            mapper.IsRootEntity((type, declared) => entityTypes.Contains(type));
            mapper.BeforeMapClass += (inspector, type, map) =>
            {
                map.Table(type.Name);
                map.Lazy(false);
                map.Id(type.GetProperty("Id"), id => id.Generator(Generators.GuidComb));
            };

            var configuration = new NHibernate.Cfg.Configuration();
            configuration.DataBaseIntegration(db =>
            {
                db.ConnectionString = ConfigurationManager.ConnectionStrings["ServerCluster"].ConnectionString;
                db.Dialect<PostgreSQL83Dialect>();
                db.Driver<NpgsqlDriver>();
            });
            configuration.CurrentSessionContext<ThreadStaticSessionContext>();
            configuration.AddMapping(mapper.CompileMappingFor(entityTypes));
            return configuration.BuildSessionFactory();
        }
    }
}
