/*
 * Merges notes from a mobile message into existing notes, putting the new text first and skipping
 * text that is already contained.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    public class MobileNotesHelper
    {
        public static string ProcessNotes(string notesFromMessage, string existing)
        {
            if (string.IsNullOrEmpty(notesFromMessage))
                return existing;
            else
            {
                if (string.IsNullOrEmpty(existing))
                    return notesFromMessage;
                else
                {
                    // The check is a case-sensitive substring test: incoming "bell" against "ring
                    // bell" returns the existing notes unchanged. Otherwise the new text is
                    // prepended, followed by one space.
                    if (existing.Contains(notesFromMessage))
                        return existing;
                    else
                    {
                        return notesFromMessage +" "+ existing;
                    }
                }
            }
        }
    }
}
