/*
 * Declares an empty HazWasteBayHelper class and CreateUpdateParam, which carries an optional Id
 * with Code, Description and User strings.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;


namespace FenbeNia.Modules.Haz
{
    public class HazWasteBayHelper
    {

    }
    public class CreateUpdateParam
    {
        public int? Id { get; set; }
        public String Code { get; set; }
        public String Description { get; set; }
        public String User { get; set; }
    }
}
