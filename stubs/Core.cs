// Stand-in for the maker's shared Core library: the ADO repository base (over the SQLite
// bridge), the pages' base class with the sign-in stand-in, and the pager model.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using shareFunction01;
using Stubs;

namespace Core.Repository
{
    /// <summary>Runs the SQL a repository defines; parameters are taken by @name from the entity's properties.</summary>
    public abstract class GenericADORepository<T> : IDisposable where T : class, new()
    {
        protected string ConnectionString { get; private set; }
        protected string ProviderName { get; private set; }

        protected GenericADORepository(string pConnectionString, string pProviderName)
        {
            ConnectionString = pConnectionString;
            ProviderName = pProviderName;
        }

        // A repository overrides the SQL it uses.
        protected virtual string SelectSQL() { throw new NotSupportedException(typeof(T).Name + ": no SelectSQL"); }
        protected virtual string SelectAnySQL(string pSELECT, string pWHERE, string pORDER) { throw new NotSupportedException(typeof(T).Name + ": no SelectAnySQL"); }
        protected virtual string InsertSQL() { throw new NotSupportedException(typeof(T).Name + ": no InsertSQL"); }
        protected virtual string DeleteSQL(string pWHERE) { throw new NotSupportedException(typeof(T).Name + ": no DeleteSQL"); }
        protected virtual string UpdateSQL(string pSET, string pWHERE) { throw new NotSupportedException(typeof(T).Name + ": no UpdateSQL"); }

        public IEnumerable<T> SelectData(T pKeys)
        {
            return Query(SelectSQL(), pKeys);
        }

        public IEnumerable<T> SelectAnyData(string pSELECT, string pWHERE, string pORDER)
        {
            return Query(SelectAnySQL(pSELECT, pWHERE, pORDER), null);
        }

        public int Insert(T pEntity)
        {
            string sql = InsertSQL();
            return SqlBridge.Execute(ConnectionString, sql, Parameters(sql, pEntity));
        }

        public int Update(T pEntity, string pSET, string pWHERE)
        {
            string sql = UpdateSQL(pSET, pWHERE);
            return SqlBridge.Execute(ConnectionString, sql, Parameters(sql, pEntity));
        }

        public int Delete(T pEntity, string pWHERE)
        {
            string sql = DeleteSQL(pWHERE);
            return SqlBridge.Execute(ConnectionString, sql, Parameters(sql, pEntity));
        }

        public void Dispose()
        {
        }

        private IEnumerable<T> Query(string pSql, T pEntity)
        {
            return DataToEntity.ToList<T>(SqlBridge.Query(ConnectionString, pSql, Parameters(pSql, pEntity)));
        }

        private static IEnumerable<KeyValuePair<string, object>> Parameters(string pSql, T pEntity)
        {
            return Regex.Matches(pSql, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(name =>
                {
                    PropertyInfo prop = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    return new KeyValuePair<string, object>("@" + name, pEntity == null || prop == null ? null : prop.GetValue(pEntity));
                }).ToList();
        }
    }
}

namespace Core.Model
{
    public class PageBar
    {
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public int ItemsCount { get; set; }
        public int SelectedIndex { get; set; }
    }
}

namespace Core.BaseForm
{
    /// <summary>Sign-in stand-in: a session with no user takes the working year and unit from appSettings.</summary>
    public class basePage : System.Web.UI.Page
    {
        protected override void OnPreInit(EventArgs e)
        {
            if (Session["default_Year"] == null)
                Session["default_Year"] = ConfigurationManager.AppSettings["SignIn.default_Year"];
            if (Session["default_UnitNo"] == null)
                Session["default_UnitNo"] = ConfigurationManager.AppSettings["SignIn.default_UnitNo"];
            base.OnPreInit(e);
        }
    }
}
