/*
 * Converts template HTML to PDF bytes by running wkhtmltopdf as a child process: the body HTML is
 * streamed to its standard input and the PDF is read back from its standard output. The paths to
 * the executable and its working folder depend on whether the web site or the app service is
 * calling. When the header and footer are supplied separately, they are written to temporary HTML
 * files in that shared folder and passed as --header-html and --footer-html. In that case a static
 * lock is held for the whole conversion so concurrent calls cannot delete each other's files.
 * Errors while running the process, or a non-zero exit code, yield null, while invalid height
 * strings still throw.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Web;


using Zalronia.DataBase;
using FenbeNia;
using Common = FenbeNia;

namespace Zalronia.Reporting.Templates
{
    public class HtmlPDFHelper
    {
        /// <summary>
        /// Combined with UrlbaseStr, so the executable must sit in the folder chosen for the
        /// requester.
        /// </summary>
        private const string HtmlToPdfExePath = "wkhtmltopdf.exe";

        /// <summary>
        /// Static, so it serialises header and footer file handling across all callers in the
        /// AppDomain.
        /// </summary>
        private static readonly object HeaderFooterFilesLock = new object();

        /// <summary>
        /// The numeric values are explicit and non-contiguous. ConvertHTML casts _data.Type to this
        /// enum only for logging, where a value with no matching member prints as its number.
        /// </summary>
        public enum TemplateType
        {
            Letter = 0,
            PurchaseOrder = 2,
            DutyOfCare = 4,
            TradeRoundsheet = 5
        }

        public enum Requester
        {
            ZalroniaWebsite = 0,
            ZalroniaAppService = 1
        }
        /// <summary>
        /// context is used only for the ZalroniaWebsite requester, to map the site folder; the app
        /// service path comes from the AppDomain base directory instead.
        /// </summary>
        public static byte[] ConvertHTML(TemplateDetail _data, HttpContext context, Requester requester)
        {
            string UrlbaseStr;
            string UrlbaseStr1;
            string fileStrH;
            string fileStrF;
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
            Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - Starting {0} generation", (TemplateType)_data.Type));

            if (requester == Requester.ZalroniaAppService)
            {
                // UrlbaseStr ends with a separator because file names are appended to it by
                // concatenation. UrlbaseStr1 is the bare folder, used as the working directory and
                // for the cleanup.
                UrlbaseStr = AppDomain.CurrentDomain.BaseDirectory + "WKHTMLTOPDF\\";
                UrlbaseStr1 = AppDomain.CurrentDomain.BaseDirectory + "WKHTMLTOPDF";
            }
            else
            {
                UrlbaseStr = context.Server.MapPath("~/Administration/Lookups/Templates/Data/");
                UrlbaseStr1 = context.Server.MapPath("~/Administration/Lookups/Templates/Data/");
            }

            fileStrH = UrlbaseStr + "tempH_";
            fileStrF = UrlbaseStr + "tempF_";

            string switches = "";
            // Heights arrive as pixel strings. For example, "120px" becomes 120 / 3.7 = 32.43,
            // which Convert.ToInt32 rounds to 32, giving "32mm". A non-numeric value throws here,
            // before any lock is taken or any process starts.
            string tempH = Convert.ToInt32((Convert.ToDouble(_data.HeaderHeight.Replace("px", "")) / 3.7)).ToString() + "mm";
            string tempF = Convert.ToInt32((Convert.ToDouble(_data.FooterHeight.Replace("px", "")) / 3.7)).ToString() + "mm";
            
            switches += "-q -n ";
            
            switches += "--disable-smart-shrinking ";
            switches += "--enable-local-file-access ";

            
            // Double quotes and backslashes are stripped so the orientation value stays inside its
            // single quoted argument.
            switches += "--orientation \"" + Convert.ToString((object)_data.Orientation).Replace("\"", "").Replace("\\", "") + "\" ";

            switches += "--outline-depth 0 ";

            switches += "--page-size A4 ";

            
            // The flag records whether this call actually acquired the monitor, so the outer
            // finally releases it only in that case. When the header and footer data come with the
            // content, no lock is taken.
            bool headerFooterLockTaken = false;
            try
            {
            // A false DataInHeadAndFoot means the header and footer must be written to files. From
            // here until the method returns, the lock covers the cleanup, the file writes and the
            // whole wkhtmltopdf run.
            if (!_data.DataInHeadAndFoot)
            {
                System.Threading.Monitor.Enter(HeaderFooterFilesLock, ref headerFooterLockTaken);
                try
                {
                    // Every .html file in the folder is deleted before the new ones are written.
                    // Errors such as a file being in use only reach debug output and do not stop
                    // the conversion.
                    string[] fileNames = System.IO.Directory.GetFiles(UrlbaseStr1, "*.html");

                    foreach (string s in fileNames)
                    {
                        System.IO.File.Delete(s);
                    }

                }
                catch (Exception x)
                {
                    System.Diagnostics.Debug.WriteLine(x.Message);
                }

                // GetFileName keeps only the last path segment of DocNo, so the names tempH_ and
                // tempF_ plus that segment stay inside the template folder.
                string docName = System.IO.Path.GetFileName(Convert.ToString((object)_data.DocNo).Replace("\"", ""));

                //page header
                FileStream fileH = new FileStream(fileStrH + docName + ".html", FileMode.Create);
                // The StreamWriter owns the FileStream and closes it on dispose, so the file is
                // complete before wkhtmltopdf reads it. Characters outside ISO-8859-1 are written
                // as '?'.
                using (StreamWriter sw = new StreamWriter(fileH, encoding))
                {
                    sw.WriteLine("<!DOCTYPE html>" +
                                "<html>" +
                                "<body>" +
                                    Convert.ToString(_data.Header) +
                                "</body>" +
                                "</html>");
                }


                //page footer
                FileStream fileF = new FileStream(fileStrF + docName + ".html", FileMode.Create);
                using (StreamWriter sw = new StreamWriter(fileF, encoding))
                {
                    sw.WriteLine("<!DOCTYPE html>" +
                                "<html>" +
                                "<body>" +
                                    Convert.ToString(_data.Footer) +
                                "</body>" +
                                "</html>");
                }

                // The top and bottom margins use the converted heights so that page content clears
                // the header and footer.
                switches += "-T " + tempH + " -B " + tempF + " ";
                switches += "--header-html \"" + fileStrH + docName + ".html\" ";
                switches += "--footer-html \"" + fileStrF + docName + ".html\" ";
                
            }
            else
            {
                switches += "-T 5 -B 5 ";
            }
            

            // The two dashes tell wkhtmltopdf to read the HTML from standard input and write the
            // PDF to standard output.
            switches += " - -";

            // Redirecting the standard streams requires UseShellExecute to be false.
            var psi = new ProcessStartInfo
            {
                FileName = System.IO.Path.Combine(UrlbaseStr, HtmlToPdfExePath),
                WorkingDirectory = UrlbaseStr1,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                Arguments = switches
            };

            Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - FileName {0}", psi.FileName));
            Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - WorkingDirectory {0}", psi.WorkingDirectory));
            Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - Args {0}", switches));

            var process = Process.Start(psi);
            try
            {
                Common.LogHelper.LogEventTo4Net("WKHTMLTOPDF - Process Start");
                // Disposing this writer closes standard input, which signals the end of the HTML.
                // That has to happen before output is read, because the PDF is only produced after
                // all input has arrived.
                using (var sIn  = new StreamWriter(process.StandardInput.BaseStream, encoding))
                {
                    Common.LogHelper.LogEventTo4Net("WKHTMLTOPDF - Writing HTML");
                    // The injected CSS lets tables split across pages but keeps each table row
                    // together on one page.
                    sIn.Write("<html><head><style type='text/css'>" 
                    + "table { page-break-inside:auto } "
                    + "tr { page-break-inside:avoid; page-break-after:auto; }"
                    + "</style>" 
                        + _data.Content + "</head><body></body></html>");
                    sIn.Flush();
                }

                Common.LogHelper.LogEventTo4Net("WKHTMLTOPDF - Writing HTML Done");

                using (var msOut = new MemoryStream())
                {
                    // ReadBytes returns up to 32768 bytes per call and an empty array once the
                    // process closes its output; that empty read ends the loop. The encoding
                    // argument has no effect on byte reads.
                    BinaryReader brdr = new BinaryReader(process.StandardOutput.BaseStream, encoding);
                    Byte[] bufRead = new Byte[32768];
                    while (true)
                    {
                        Common.LogHelper.LogEventTo4Net("WKHTMLTOPDF - Reading Out");
                        bufRead = brdr.ReadBytes(32768);
                        if (bufRead.Length != 0)
                        {
                            Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - Writing To Output {0}", bufRead.Length));
                            msOut.Write(bufRead, 0, bufRead.Length);
                        }
                        else
                        {
                            Common.LogHelper.LogEventTo4Net("WKHTMLTOPDF - Done");
                            break;
                        }
                    }

                    // Output is fully drained before WaitForExit, so the process is not left
                    // blocked writing into a full pipe while this method waits.
                    var data = msOut.ToArray();

                    process.StandardOutput.Close();
                    process.WaitForExit();
                    int exitCode = process.ExitCode;

                    process.Close();

                    // Only exit code 0 returns the bytes. Any other code falls through to return
                    // null, even if output was read.
                    if (exitCode == 0)
                    {
                        return data;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their stack trace and swallowed, so the caller only
                // ever sees null.
                Common.LogHelper.LogEventTo4Net(string.Format("WKHTMLTOPDF - Error, {0}, {1}", ex.Message, ex.StackTrace));
            }
            finally
            {
                process.Close();
                process.Dispose();
            }

            return null;
            }
            finally
            {
                // This runs on every exit path, including early returns and exceptions, so the
                // shared header and footer lock is never left held.
                if (headerFooterLockTaken)
                {
                    System.Threading.Monitor.Exit(HeaderFooterFilesLock);
                }
            }
        }
    }
}
