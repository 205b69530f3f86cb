/*
 * Fills an XML posting template with values from a CustomInvoicePostOut. mergeTemplate parses the
 * stored template text afresh, sets invoice-level nodes, then replaces the element found by
 * ItemSelector with one filled copy per item and the element found by NominalSelector with one per
 * nominal line. updateNodeProperty fills each node by resolving an XPath selector, reading the
 * named property through reflection and writing it, optionally formatted, into an element or
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Reflection;

using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;
namespace FenbeNia.Finance.Posting.CustomExternal
{
  public  class ExternalXmlPostingTemplate : ICustomPostingTemplate
    {

        private XmlPostingTemplate _template;

        public ExternalXmlPostingTemplate(XmlPostingTemplate template)
        {
            _template = template;
        }

        public void Process(CustomInvoicePostOut invoice)
        {
       
        }

        public XDocument mergeTemplate(CustomInvoicePostOut invoice)
        {
            var xmlOutput = XDocument.Parse(_template.TemplateXml);

            // Mappings flagged as neither item nor nominal are invoice-level and resolve against
            // the whole document with no path prefix removed.
            foreach (var property in _template.XmlInvoiceProperties.Where(p => p.ItemProperty == false && (p.NominalsProperty == null || p.NominalsProperty == false)))
            {
                updateNodeProperty(xmlOutput, property, invoice, 0, false);
            }

            if (!string.IsNullOrWhiteSpace(_template.ItemSelector))
            {
                var itemTemplateElement = xmlOutput.XPathSelectElement(_template.ItemSelector);
                var itemlistElement = new XElement(itemTemplateElement.Name);

                foreach (var item in invoice.InvoiceItems)
                {
                    var firstItem = true;
                    // Deep copy of the unfilled template element, so each item starts from the
                    // same blank line.
                    var updatedItem = new XElement(itemTemplateElement);
                    foreach (var property in _template.XmlInvoiceProperties.Where(p => p.ItemProperty == true))
                    {
                        // Item selectors begin with the ItemSelector text, which is cut off so the
                        // rest applies within the copy; firstItem is true only for the first
                        // mapping of each item.
                        updateNodeProperty(updatedItem, property, item, _template.ItemSelector.Length, firstItem);
                        firstItem = false;
                    }

                    itemlistElement.Add(updatedItem);
                }
                // The filled copies take the place of the single template element; with no items
                // the template element is simply removed.
                itemTemplateElement.ReplaceWith(itemlistElement.Elements());

            }


            if (!string.IsNullOrEmpty(_template.NominalSelector))
            {
                var nominalTemplateElement = xmlOutput.XPathSelectElement(_template.NominalSelector);
                var nominalListElement = new XElement(nominalTemplateElement.Name);

               

                foreach (var item in invoice.InvoiceNominals)
                {
                    var updatedItem = new XElement(nominalTemplateElement);
                    var firstItem = true;
                    foreach (var property in _template.XmlInvoiceProperties.Where(p => p.NominalsProperty == true))
                    {
                        updateNodeProperty(updatedItem, property, item, _template.NominalSelector.Length, firstItem);
                        firstItem = false;
                    }

                    nominalListElement.Add(updatedItem);
                }
                nominalTemplateElement.ReplaceWith(nominalListElement.Elements());

            }

            return xmlOutput;
        }

        private void updateNodeProperty(XNode doc, DataBase.XmlInvoiceProperty property, object data, int removePathChars, bool firstItem)
        {
            string path = property.XPathSelector;
            if (removePathChars>0)
                path = path.Remove(0, removePathChars );
            System.Xml.Linq.XElement element;
            System.Xml.Linq.XAttribute attribute = null;
            if (path.Contains('@'))
            {
                string[] pathSplit = path.Split('@');
                string elementPath = firstItem ? pathSplit[0].TrimEnd('/') : pathSplit[0].Trim('/');
                // An empty element path, as from "/@code" after trimming, selects the context node
                // itself, so the attribute is read from the copied element.
                element = doc.XPathSelectElement(elementPath.Length > 0 ? elementPath : ".");
                // When the named attribute does not exist, attribute stays null and the value
                // below is written as the element's text instead.
                attribute = element != null ? element.Attribute(pathSplit[1]) : null;
            }
            else
            {
                element = doc.XPathSelectElement(path);
            }
            if (element != null)
            {
                // The name is looked up on the runtime type of data; an unknown name, like an
                // unmatched selector, leaves the node unchanged without error.
                PropertyInfo infoPoperty = data.GetType().GetProperty(property.PropertyName);
                if (infoPoperty != null)
                {
                    object val = infoPoperty.GetValue(data, null);

                    // StringFormat is a composite format such as "{0:0.00}", which turns 12.5 into
                    // "12.50".
                    if (!string.IsNullOrEmpty(property.StringFormat ))
                    {
                        if (attribute != null)
                            attribute.Value = string.Format(property.StringFormat,  val);
                        else
                            element.Value = string.Format(property.StringFormat,  val);
                    }
                    else
                    {
                        if (attribute != null)
                            attribute.Value = val == null ? "" : val.ToString();
                        else
                            element.Value = val == null ? "" : val.ToString();
                    }
                }
            }


        }



    }
}
