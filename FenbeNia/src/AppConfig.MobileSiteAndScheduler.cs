/*
 * Adds persisted settings to nested AppConfig option objects: an HTML table template for handheld
 * trade collection exception emails, two mobile site display switches, and the materials
 * scheduler's start and end hours. Each property setter compares the new value with its backing
 * field. Only on a change does it write the value's text through SettingsHelper.SaveSetting under
 * a fixed key, using the dc data context, and then update the field. Getters just return the
 * field, so the initializer value holds until something assigns the property.
 */
using System;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class AppConfig
    {
        public partial class EmailRulesObject
        {
            string _tradeCollectionExceptionContent = @"An exception has been logged by the handheld for below<br/><br/><table><tr><td style='width:100px'>Date</td><td>@date</td></tr> <tr><td>Round</td><td>@round</td></tr> <tr><td>Address</td><td>@addressname</td></tr> <tr><td>Line 1</td><td>@addressline1</td></tr> <tr><td>Exception</td><td>@exception</td></tr><tr><td>Product</td><td>@productdescription</td></tr> <tr><td>Waste Type</td><td>@wastetype</td></tr> <tr><td>Id</td><td>@collectionid</td></tr> <tr><td>Driver</td><td>@driver</td></tr> <tr><td>Vehicle</td><td>@vehicle</td></tr> </table>";
        }

        public partial class MobileSiteObject
        {
            private bool _ShowMobileSiteJobsOnMaterialHandhelds = false;
            public bool ShowMobileSiteJobsOnMaterialHandhelds
            {
                get
                {
                    return this._ShowMobileSiteJobsOnMaterialHandhelds;
                }

                set
                {
                    // Skipping equal values avoids a database write when a caller reassigns the
                    // current setting; true is stored as the text "True".
                    if (value != this._ShowMobileSiteJobsOnMaterialHandhelds)
                    {
                        // Saving comes before the field update, so if the save throws, the
                        // property keeps reporting the old value.
                        SettingsHelper.SaveSetting("showmobilesitejobsonmaterialhandhelds", value.ToString(), dc);
                        this._ShowMobileSiteJobsOnMaterialHandhelds = value;
                    }
                }
            }

            private bool _RevertToOriginalMobileSiteDisplay = false;
            public bool RevertToOriginalMobileSiteDisplay
            {
                get
                {
                    return this._RevertToOriginalMobileSiteDisplay;
                }

                set
                {
                    if (value != this._RevertToOriginalMobileSiteDisplay)
                    {
                        SettingsHelper.SaveSetting("reverttooriginalmobilesitedisplay", value.ToString(), dc);
                        this._RevertToOriginalMobileSiteDisplay = value;
                    }
                }
            }
        }
        public partial class MaterialsSchedulerObject
        {
            private int _startHour = 6;
            public int StartHour
            {
                get { return this._startHour; }
                set
                {
                    // Any int is stored as its decimal text, for example 7 becomes "7".
                    if (value != this._startHour)
                    {
                        SettingsHelper.SaveSetting("materials_scheduler_starthour", value.ToString(), dc);
                        this._startHour = value;
                    }
                }
            }

            /// <summary>
            /// Default 18 pairs with the default start of 6; each hour is saved under its own key,
            /// so changing one leaves the other's stored value as it was.
            /// </summary>
            private int _endHour = 18;
            public int EndHour
            {
                get { return this._endHour; }
                set
                {
                    if (value != this._endHour)
                    {
                        SettingsHelper.SaveSetting("materials_scheduler_endhour", value.ToString(), dc);
                        this._endHour = value;
                    }
                }
            }

        }

    }
}
