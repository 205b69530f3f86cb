/*
 * Carries mapping settings to a view, copying version, key and search values from
 * AppConfig.Value.Mapping when constructed; setters let a caller replace them afterwards.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;
using FenbeNia;

namespace FenbeNia.Models.Mapping
{
    public class MapCredentialsVM
    {
        public MapCredentialsVM()
        {
            MapVersion = AppConfig.Value.Mapping.Version;
            MapKey = AppConfig.Value.Mapping.Key;
            SearchCountry = AppConfig.Value.Mapping.SearchCountry;
            SearchString = AppConfig.Value.Mapping.SearchString;
        }
   
        public string MapVersion { get; set; }
        public string MapKey { get; set; }
        public string SearchCountry { get; set; }
        public string SearchString { get; set; }
    }
}
