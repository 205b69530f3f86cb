/*
 * Help home page model: HelpHomeVM holds ArticleVM items, each with version data, related links,
 * settings and alerts. Both types derive from BaseVM, so every article also carries its own header
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;
using FenbeNia.Models.Modules;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Models.Help
{
    public class HelpHomeVM : BaseVM
    {
        public HelpHomeVM()
        {
            // Starts empty so a page with no articles still has a list to iterate.
            Articles = new List<ArticleVM>();
        }

        public List<ArticleVM> Articles { get; set; }
    }

    public class ArticleVM : BaseVM
    {
        /// <summary>
        /// All three lists start empty so views can loop over them without null checks.
        /// </summary>
        public ArticleVM()
        {
            Urls = new List<UrlItem>();
            this.Settings = new List<SettingItem>();
            Alerts = new List<SettingItem>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string Url { get; set; }
        public string Version { get; set; }
        public decimal VersionDecimal
        {
            // Null or empty Version gives 0; otherwise Convert.ToDecimal parses with the current
            // culture, so "2.5" gives 2.5 and text such as "2.1.3" throws FormatException.
            get { return string.IsNullOrEmpty(Version) ? 0 : Convert.ToDecimal(Version); }
        }
       
        public string MobileVersion { get; set; }
        public string Module { get; set; }
        public string ReleaseDate { get; set; }
        public List<UrlItem> Urls { get; set; }
        public List<SettingItem> Settings { get; set; }
        public List<SettingItem> Alerts { get; set; }

        public class UrlItem
        {
            public string Name { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// Shared by both Settings and Alerts, so an alert has the same name, section, default and
        /// description fields as a setting.
        /// </summary>
        public class SettingItem
        {
            public string Name { get; set; }
            public string Section { get; set; }
            public string DefaultValue { get; set; }
            public string Description { get; set; }
        }
    }
}
