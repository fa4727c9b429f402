/*
 * Lists the printers visible from this machine and writes them, with any problem states, to a text
 * file named after the user. ViewPrinters first runs GetPrinterServers, which gathers the local
 * machine name plus the server part of each installed network printer name. GetPrinters then asks
 * each of those servers for its print queues through System.Printing and builds one line per
 * queue, and the buffer is written through UtilityClass. The output starts with a "0" line
 * followed by the unique printer lines. If the local print server can't be read, the
 * CANT_GET_PRINTERS code is written and logged as well; failures on other servers are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ConsoleUtilityLibrary;
using System.Printing;
using System.Drawing.Printing;

namespace MinoTix
{
    public class PrintersClass
    {
        private string _user = string.Empty;
        private string _nombreArchivo = string.Empty;
        private string _path = string.Empty;
        /// <summary>
        /// Servers GetPrinters queries, the local machine first; rebuilt on each GetPrinterServers
        /// call.
        /// </summary>
        private List<string> _lstPrinterServer = null;
        /// <summary>
        /// Output lines: "0" first, then one line per printer.
        /// </summary>
        private StringBuilder _sbPrinters = null;
        private StringBuilder _sbInstalledPrinters = null;
        private UtilityClass _utility = null;

        /// <summary>
        /// pUser "ventas" gives the output file "ventas.txt"; _path is the application startup
        /// folder, used only to build a path in the local error branch.
        /// </summary>
        public PrintersClass(string pUser)
        {
            _user = pUser;
            _nombreArchivo = string.Format("{0}.txt", pUser);
            _path = Application.StartupPath;
            _utility = new UtilityClass();
        }

        /// <summary>
        /// GetPrinterServers must run before GetPrinters, since GetPrinters iterates the server
        /// list it builds.
        /// </summary>
        public void ViewPrinters()
        {
            GetPrinterServers();
            GetPrinters();
            _utility.GuardarSalida(new StringBuilder(), this._sbPrinters, this._nombreArchivo, false);
        }

        private void GetPrinterServers()
        {
            _lstPrinterServer = new List<string>();
            _sbInstalledPrinters = new StringBuilder();
            _lstPrinterServer.Add(Environment.MachineName);
            foreach(String installedPrinters in PrinterSettings.InstalledPrinters)
            {
                _sbInstalledPrinters.AppendLine(installedPrinters);
                // A network name like "\\SRV1\Laser" splits on '\' into "", "", "SRV1", "Laser",
                // so length 4 passes and index 2 is the server; a local name like "Laser" gives
                // one part and is skipped.
                string[] sNames = installedPrinters.Split(new char[] { '\\' });
                if (sNames.Length > 3)
                {
                    if (!_lstPrinterServer.Contains(sNames[2]))
                        _lstPrinterServer.Add(sNames[2]);
                }
            }
        }

        private void GetPrinters()
        {
            _sbPrinters = new StringBuilder();
            _sbPrinters.AppendLine("0");
            List<string> lstPrinters = new List<string>();
            foreach(string machine in _lstPrinterServer)
            {
                try
                {
                    // PrintServer takes the UNC form, so "SRV1" becomes "\\SRV1"; the local
                    // machine is queried the same way.
                    string machineName = string.Format(@"\\{0}", machine);
                    PrintServer printServer = new PrintServer(machineName);
                    PrintQueueCollection printQueues = printServer.GetPrintQueues();
                    foreach (PrintQueue pq in printQueues)
                    {
                        // If Refresh or a status property throws, the catch below still lists the
                        // queue by name, just without states.
                        try
                        {
                            pq.Refresh();
                            string printerName = pq.Name;
                            string printerStates = GetPrinterStates(pq);
                            string printerComplete = printerName;
                            // Remote queues get the server prefix, e.g. "\\SRV1\Laser", and states
                            // follow a pipe, e.g. "\\SRV1\Laser|ISOFFLINE,ISPAUSED"; local queues
                            // keep the bare name.
                            if (!string.Equals(machine, Environment.MachineName))
                                printerComplete = string.Format(@"{0}\{1}", machineName, printerComplete);
                            if (!string.IsNullOrEmpty(printerStates))
                                printerComplete = string.Format("{0}|{1}", printerComplete, printerStates);
                            
                            // Exact duplicate lines are skipped, so each distinct line is written
                            // once.
                            if (!lstPrinters.Contains(printerComplete))
                                lstPrinters.Add(printerComplete);
                        }
                        catch (Exception)
                        {
                            string printerName = pq.Name;
                            if (!string.Equals(machine, Environment.MachineName))
                                printerName = string.Format(@"{0}\{1}", machineName, printerName);

                            if (!lstPrinters.Contains(printerName))
                                lstPrinters.Add(printerName);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Only a failure on the local machine is reported, as CANT_GET_PRINTERS output
                    // plus a log of the exception; a failing remote server just leaves its
                    // printers out.
                    if (string.Equals(machine, Environment.MachineName))
                    {
                        string path = string.Format("{0}\\{1}", _path, _nombreArchivo);
                        UtilityClass utl = new UtilityClass(path);
                        _utility.GuardarSalida(new StringBuilder(), new StringBuilder(string.Format("{0}", (int)UtilityClass.ERRORES.CANT_GET_PRINTERS)), this._nombreArchivo, false);
                        _utility.GuardarLog(string.Format("Error al obtener las impresoras: {0}--{1}.", ex.Message, ex.StackTrace), UtilityClass.ERRORES.CANT_GET_PRINTERS.ToString(), (int)UtilityClass.ERRORES.CANT_GET_PRINTERS, true, true);
                    }
                }
            }
            // Appended after the leading "0", in the order they were found.
            foreach (string printer in lstPrinters)
                _sbPrinters.AppendLine(printer);
        }

        /// <summary>
        /// Builds a comma-separated list of uppercase Estados names, one for each problem flag that
        /// is set, in the fixed order of the checks below; returns empty when none apply, so the
        /// caller adds no pipe. Example: a jammed and paused queue gives "ISPAPERJAMMED,ISPAUSED".
        /// </summary>
        private string GetPrinterStates(PrintQueue ptr)
        {
            string printerStates = string.Empty;
            if (ptr.HasPaperProblem) printerStates = Estados.HasPaperProble.ToString().ToUpper();
            // Inverted test: the state is added when HasToner is false.
            if (!ptr.HasToner)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.HasNotToner.ToString().ToUpper());
            }
            if (ptr.IsDoorOpened)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsDoorOpened.ToString().ToUpper());
            }
            if (ptr.IsInError)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsInError.ToString().ToUpper());
            }
            if (ptr.IsNotAvailable)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsNotAvailable.ToString().ToUpper());
            }
            if (ptr.IsOffline)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsOffline.ToString().ToUpper());
            }
            if (ptr.IsOutOfMemory)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsOutOfMemory.ToString().ToUpper());
            }
            if (ptr.IsOutOfPaper)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsOutOfPaper.ToString().ToUpper());
            }
            if (ptr.IsOutputBinFull)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsOutputBinFull.ToString().ToUpper());
            }
            if (ptr.IsPaperJammed)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsPaperJammed.ToString().ToUpper());
            }
            if (ptr.IsPaused)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsPaused.ToString().ToUpper());
            }
            if (ptr.IsTonerLow)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.IsTonerLow.ToString().ToUpper());
            }
            if (ptr.NeedUserIntervention)
            {
                if (!string.IsNullOrEmpty(printerStates))
                    printerStates = string.Format("{0}{1}", printerStates, ",");
                printerStates = string.Format("{0}{1}", printerStates, Estados.NeedUserIntervention.ToString().ToUpper());
            }
            return printerStates;
        }

        /// <summary>
        /// Only the member names reach the output, through ToString and ToUpper, so they appear as
        /// written, e.g. "HASPAPERPROBLE"; the numeric values are not used here.
        /// </summary>
        private enum Estados
        {
            HasPaperProble = 1,
            HasNotToner = 2,
            IsDoorOpened = 3,
            IsInError = 4,
            IsNotAvailable = 5,
            IsOffline = 6,
            IsOutOfMemory = 7,
            IsOutOfPaper = 8,
            IsOutputBinFull = 9,
            IsPaperJammed = 10,
            IsPaused = 11,
            IsTonerLow = 12,
            NeedUserIntervention = 13
        }
    }
}
