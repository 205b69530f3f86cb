/*
 * Stores and lists free-text comments attached to an account, account address, skip order or
 * material order through the caller's data context. SubmitComment saves one comment linked by the
 * key matching the comment type. RetrieveComments reads the same key's non-deleted comments,
 * newest first, and renders them as an HTML fragment with a count. Accounts and addresses use the
 * int id; both order types use the long idLong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public class CommentHelper
    {
        /// <summary>
        /// Count is the number of comments rendered into Data, so the two always match.
        /// </summary>
        public class CommentOut
        {
            public int Count { get; set; }
            public string Data { get; set; }
        }
        /// <summary>
        /// Returns true whenever saving does not throw; errors from SubmitChanges propagate to the
        /// caller.
        /// </summary>
        public static bool SubmitComment(Core.CommentType pageType, int? id, long? idLong, string comment, string user, ZalroniaDataContext dc)
        {
            // Created is stamped with the server's local time, which RetrieveComments later sorts
            // and displays.
            Comment newComment = new Comment() { Comment1 = comment, Created = DateTime.Now, CreatedBy = user };

            switch (pageType)
            {
                case Core.CommentType.Account:
                    newComment.AccountId = id;
                    break;
                case Core.CommentType.AccountAddress:
                    newComment.AddressId = id;
                    break;
                case Core.CommentType.SkipOrder:
                    newComment.SkipOrderId = idLong;
                    break;
                case Core.CommentType.MaterialOrder:
                    newComment.MaterialOrderId = idLong;
                    break;
                // An unrecognised type saves the comment with none of the four link ids set.
                default:
                    break;
            }

            dc.Comments.InsertOnSubmit(newComment);
            // Saves immediately, so any other pending changes on dc are committed in the same
            // call.
            dc.SubmitChanges();

            return true;
        }

        public static CommentOut RetrieveComments(Core.CommentType pageType, int? id, long? idLong, ZalroniaDataContext dc)
        {
            List<Comment> comments = new List<Comment>();

            switch (pageType)
            {
                case Core.CommentType.Account:
                    comments = dc.Comments.Where(a => a.AccountId == id && a.Deleted == false).OrderByDescending(a => a.Created).ToList();
                    break;
                case Core.CommentType.AccountAddress:
                    comments = dc.Comments.Where(a => a.AddressId == id && a.Deleted == false).OrderByDescending(a => a.Created).ToList();
                    break;
                case Core.CommentType.SkipOrder:
                    comments = dc.Comments.Where(a => a.SkipOrderId == idLong && a.Deleted == false).OrderByDescending(a => a.Created).ToList();
                    break;
                case Core.CommentType.MaterialOrder:
                    comments = dc.Comments.Where(a => a.MaterialOrderId == idLong && a.Deleted == false).OrderByDescending(a => a.Created).ToList();
                    break;
                // An unrecognised type leaves the list empty, giving Count 0 and an empty Data
                // string.
                default:
                    break;
            }

            StringBuilder sb = new StringBuilder();
            foreach (Comment comment in comments)
            {
                // User name and comment text are HTML-encoded; the date uses default formatting.
                sb.AppendLine(string.Format("<div class='commentItem'><div class='commentItemHeader'>User:<span class='smallSideText'>{0}</span><span style='float:right'>Submitted: <span class='smallSideText'>{1}</span></span></div><div class='commentItemText'>{2}</div></div>", WebUtility.HtmlEncode(comment.CreatedBy), comment.Created, WebUtility.HtmlEncode(comment.Comment1)));
            }

            CommentOut res = new CommentOut() { Data = sb.ToString(), Count = comments.Count() };

            return res;
        }
    }
}
