/*
 * Builds and queues e-mails for charging history, per-transaction reports, info messages and
 * summary files, using an SMTP client that Init creates. Senders resolve recipients first: admin
 * mails go to SendToAdresses, user mails go to the id tag's addresses or to the fallback address.
 * Next they collect existing history files, either as attachments or zipped, and then hand one
 * MailData to the client's queue. Init must run before any send, because each queue call goes
 * through a null-conditional client and is skipped while no client exists. Progress and errors are
 * reported only through the OnDebug delegate, and send methods log exceptions there instead of
 * rethrowing them.
 */
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using Sydefen.Utils.EMailTools;
using Sydefen.Utils.ZipTools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public class ChargeStationMailer
    {
        /// <summary>
        /// 120 minutes: the default of the load management's update and deactivation intervals.
        /// </summary>
        public const int Interval120Min = 120;

        /// <summary>
        /// Receives every debug message from PrintMessageToDebugSp; with no subscriber the messages
        /// are dropped, since the call is null-conditional.
        /// </summary>
        public DebuEventReceivedDelegate OnDebug;
        /// <summary>
        /// Carries one debug message and two flags: Trace marks error paths (SMTP errors, caught
        /// exceptions), VerboseOnly marks routine messages such as queued mails or missing
        /// addresses.
        /// </summary>
        public class DebugEventArgs : EventArgs
        {
            public bool Trace = false;
            public bool VerboseOnly = false;
            public string Message = "";
            public DebugEventArgs(string message, bool trace = false, bool verboseOnly = false)
            {
                Message = message;
                Trace = trace;
                VerboseOnly = verboseOnly; 
            }
        }
        public delegate void DebuEventReceivedDelegate(DebugEventArgs Args);

        /// <summary>
        /// Used whenever an id tag has no mail address of its own, including unknown tags; if it is
        /// also empty, user mails are skipped with a debug message.
        /// </summary>
        private string _unknownUserFallbackMAilAddress = "";
        /// <summary>
        /// Admin recipients for SendSummaryFiles and SendMailToAdmin; when the list is empty both
        /// methods return before building anything.
        /// </summary>
        public List<string> SendToAdresses = new List<string>();

        ISmtpClient? _smtpClient = null;
        EmailAccountData _accountData = new EmailAccountData();
        /// <summary>
        /// Maps an id tag string to its user data; SendTransactionLog iterates its values and
        /// SendTransactionMailToUser looks up a transaction's tag in it.
        /// </summary>
        private Dictionary<string, IdTagData> IdTags = new Dictionary<string, IdTagData>();
        /// <summary>
        /// Passed to every ChargeStationHistoryLogger path helper, so all file and folder lookups
        /// resolve under this history subfolder.
        /// </summary>
        string _historySubfolder = "Charging";
        public ChargeStationMailer(EmailAccountData account, string unknownUserFallbackMAilAddress, Dictionary<string, IdTagData> idTags, string historySubfolder) {
            _historySubfolder = historySubfolder;
            IdTags = idTags;
            _unknownUserFallbackMAilAddress = unknownUserFallbackMAilAddress;
            _accountData = account;
        }
        /// <summary>
        /// Swaps the whole id tag map; later sends see the new users, mail flags and addresses.
        /// </summary>
        public void UpdateIdtags(Dictionary<string, IdTagData> idTags) {
            IdTags = idTags;
        }

        /// <summary>
        /// Builds SMTP settings from the account data and replaces any earlier client: the old one
        /// is disposed and the new one gets fresh info and error handlers. Sends that happen before
        /// this call queue nothing.
        /// </summary>
        public void Init() {
            SmtpSettings settings = new SmtpSettings(_accountData.SMTP_Server, _accountData.SMTP_Port, _accountData.SMTP_Auth, _accountData.SMTP_SSL, _accountData.SMTP_FetchMailBeforeSend, _accountData.EMail_Address, _accountData.YourName, _accountData.SMTP_User, _accountData.SMTP_Password, _accountData.SMTP_SendDelay);

            _smtpClient?.Dispose();
            _smtpClient = new Sydefen.Utils.EMailTools.SmtpClientImplementation_AegisImplizitMail();
            _smtpClient.Init(settings, 10);
            _smtpClient.OnSmtpInfo += _SmtpClient_OnSmtpInfo;
            _smtpClient.OnSmtpError += _SmtpClient_OnSmtpError;
        }
        /// <summary>
        /// Disposes the current client; Init can be called again to build a new one.
        /// </summary>
        public void Close() {
            _smtpClient?.Dispose();
        }


        /// <summary>
        /// SMTP errors share the "MailInfo" prefix with info messages and differ only by the Trace
        /// flag set to true.
        /// </summary>
        private void _SmtpClient_OnSmtpError(MailerInfoEventArgs args)
        {
            PrintMessageToDebugSp($"MailInfo: {args.message}", true);
        }

        private void _SmtpClient_OnSmtpInfo(MailerInfoEventArgs args)
        {
            PrintMessageToDebugSp($"MailInfo: {args.message}");
        }

        private void PrintMessageToDebugSp(string message, bool trace = false, bool verboseOnly = false)
        {
            OnDebug?.Invoke(new DebugEventArgs(message, trace, verboseOnly));
        }

        /// <summary>
        /// Gathers the stations, users and meter summary file names for every listed year and month
        /// and mails the ones that exist to the admin addresses, either as single attachments or in
        /// one zip.
        /// </summary>
        public void SendSummaryFiles(SortedDictionary<int, List<int>> monthsPerYears, bool sendStationsSummary, bool sendUsersSummary, bool sendMeterSummary, bool zipFiles = false)
        {
            if (SendToAdresses.Count == 0)
            {
                PrintMessageToDebugSp("SendSummaryFiles() - No admin mail address defined.", false, true);
                return;
            }
            if (monthsPerYears == null || monthsPerYears.Count == 0) {
                PrintMessageToDebugSp("SendSummaryFiles() - No year defined.", false, true);
                return;
            }
            List<string> summaryFiles = new List<string>();
            // SortedDictionary keys run in ascending year order, while months keep the order given
            // in each list.
            foreach (int year in monthsPerYears.Keys) {
                foreach (int month in monthsPerYears[year]) {
                    string path = ChargeStationHistoryLogger.GetHistoryPath(_historySubfolder, year, month);
                    if (sendStationsSummary) {
                        summaryFiles.Add(ChargeStationHistoryLogger.GetSummaryFileName_Stations(path, year, month));
                    }
                    if (sendUsersSummary) {
                        summaryFiles.Add(ChargeStationHistoryLogger.GetSummaryFileName_Users(path, year, month));
                    }
                    if (sendMeterSummary) {
                        summaryFiles.Add(ChargeStationHistoryLogger.GetSummaryFileName_Meter(path, year, month));
                    }
                }
            }
            try
            {
                    // The period runs from the first year's first listed month to the last year's
                    // last listed month; e.g. {2023:[11,12], 2024:[1]} gives "2023/11 - 2024/1",
                    // and {2024:[3]} gives just "2024/3". A year with an empty month list makes
                    // First or Last throw, which the catch below logs.
                    var firstYear = monthsPerYears.First();
                    var lastYear = monthsPerYears.Last();
                    string firstYearStr = $"{firstYear.Key}/{firstYear.Value.First()}";
                    string lastYearStr = $"{lastYear.Key}/{lastYear.Value.Last()}";
                    string periode = firstYearStr;
                if (!firstYearStr.Equals(lastYearStr))
                        periode += " - " + lastYearStr;

                MailData mailData = new MailData();
                    mailData.ToAddresses.AddRange(SendToAdresses);
                    mailData.Subject = $"Summary Logs for {periode}";
                bool filesFound = false;
                if (zipFiles){
                    string dataPath = ChargeStationHistoryLogger.GetHistoryPath(_historySubfolder);
                    List<string> filesNotZip = new List<string>();
                    // All existing summary files go into one zip in the history root, named with
                    // today's short date.
                    string zipPath = dataPath + "\\summaryFiles_" + DateTime.Now.Date.ToShortDateString()+ ".zip";
                    foreach(string file in summaryFiles)
                    {
                        if (File.Exists(file)){
                            try {
                                    ZipTools.AddFileToBackupZipContainer(zipPath, file, dataPath);
                            }
                            catch (Exception ex) {
                                    PrintMessageToDebugSp($"Error adding file to zip:{ex.Message}", true);
                                    filesNotZip.Add(file);
                            }
                            // Set for every file that exists, even when adding it to the zip
                            // failed.
                            filesFound = true;
                        }
                    }
                    // The zip is attached only if it exists on disk after the loop.
                    if (File.Exists(zipPath)) {
                        mailData.FileAttachements.Add(zipPath);
                        filesFound = true;
                    }
                } else {
                    // Missing summary files are skipped here; if none exists, the mail is still
                    // queued, with a note in the body.
                    foreach(string file in summaryFiles) {
                        if (File.Exists(file)) {
                            mailData.FileAttachements.Add(file);
                            filesFound = true;
                        }
                    }
                }
                

                mailData.Body = "This are the summary log files of " + periode;
                if (!filesFound)
                    mailData.Body += $"\r\nNo file(s) found.";


                _smtpClient?.AddMessageToQueue(mailData);
                string debugInfoPath = "";
                // Lists every requested file name in the debug message, including files that were
                // not found.
                foreach (string file in summaryFiles) {
                    if (debugInfoPath != "")
                        debugInfoPath += "\r\n";
                    FileInfo fi = new FileInfo(file);
                    debugInfoPath += $"Added {fi.Name}";
                }
                
                PrintMessageToDebugSp($"SendMailToAdmin({string.Join(";", SendToAdresses)}) initiated ({debugInfoPath}).", false, true);

            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"SendMailToAdmin() Exception: {ex.Message}", true);
            }
        }

        /// <summary>
        /// Year -1 and null months select the whole history. With sendToAdmin the admin gets the
        /// selected period, and when a year and months are given a second mail with the complete
        /// history follows. With sendToUsers each user flagged SendMonthly gets a log mail plus any
        /// plots found under their id tag in userPlots.
        /// </summary>
        public void SendTransactionLog(int year = -1, List<int> months = null, bool sendToAdmin = true, bool sendToUsers = false, Dictionary<string, List<string>> userPlots = null) {
            try {
                if (sendToAdmin) {
                    SendMailToAdmin(year, months);
                    if (year != -1 && months != null)
                        SendMailToAdmin();
                }
                if (sendToUsers) {
                    foreach (IdTagData user in this.IdTags.Values) {
                        // Each user has a separate try, so a failure for one id tag is logged and
                        // the loop goes on with the next.
                        try {
                            if (user.SendMonthly)
                            {
                                List<string> files = new List<string>();
                                if (userPlots != null && userPlots.ContainsKey(user.IdTag))
                                {
                                    files.AddRange(userPlots[user.IdTag]);
                                }
                                    
                                SendMailToUser(user, "", year, months, files);
                            }
                        }
                        catch (Exception ex){
                            PrintMessageToDebugSp($"SendMailToUser Exception for idTag {user.IdTag}: {ex.Message}", true);
                        }
                    }

                }
            }
            catch (Exception ex) {
                PrintMessageToDebugSp($"Execption in SendLogFiles(): {Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex)}");
            }
        }

        /// <summary>
        /// Attaches the user's history file for each month that exists, lists their display names
        /// in the body, adds extra files and optional text, and queues one mail to the user's
        /// address or to the fallback address.
        /// </summary>
        public void SendMailToUser(IdTagData idTag, string? additionalBody = null, int year = -1, List<int>? months = null, List<string>? files = null)
        {

            string address = string.IsNullOrEmpty(idTag.MailAddresses) ? _unknownUserFallbackMAilAddress : idTag.MailAddresses;
            if(string.IsNullOrEmpty(address))
            {
                PrintMessageToDebugSp($"No user/alternative mail address defined for idTag {idTag.IdTag}.", false, true);
                return;
            }
            

            Dictionary<string,string> charingFiles = new Dictionary<string,string>();

            // Null months becomes the single month -1, which asks the logger for the user's
            // whole-period history file.
            if(months == null)
            {
                months = new List<int>() { -1 };
            }
            // Duplicate months produce the same file name, and Dictionary.Add then throws; this
            // loop is outside the try, so that exception reaches the caller.
            foreach(int month in months)
            {
                string fileName = ChargeStationHistoryLogger.GetHistoryFileName_User(_historySubfolder, idTag.Name, idTag.IdTag, year, month);
                string fileNameForDisplay = fileName;
                // When the path contains "History\", the display name keeps only the part after
                // its last occurrence, giving a path relative to the history root.
                int subPathIndex = fileNameForDisplay.LastIndexOf("History\\") + "History\\".Length;
                if (subPathIndex > 0)
                {
                    fileNameForDisplay = fileNameForDisplay.Substring(subPathIndex, fileNameForDisplay.Length - subPathIndex);
                }
                // Files that do not exist are left out of charingFiles, so they are neither
                // attached nor listed in the body.
                if(!File.Exists(fileName))
                {
                    fileName = "";
                }
                if (!string.IsNullOrEmpty(fileName))
                    charingFiles.Add(fileName, fileNameForDisplay);
            }

            try
            {
                string monthStr = "";
                // Joins the months with commas, e.g. [1,2,3] gives "1,2,3", and the subject then
                // ends in "2024/1,2,3".
                if (months != null)
                {
                    foreach (int month in months)
                    {
                        if (monthStr != "")
                            monthStr += ",";
                        monthStr += month.ToString();
                    }
                }
                // Semicolons are turned into commas so that either one works as a separator in the
                // split below.
                address = address.Replace(";", ",");

                MailData mailData = new MailData();
                mailData.ToAddresses.AddRange(address.Split(new char[] { ',' }));
                string periode = $"{year}/{monthStr}";
                mailData.Subject = "Charge Log for user " + idTag.Name + " (" + idTag.IdTag + ")";
                // Months was replaced by [-1] above when null, so it is never null here, and only
                // year chooses between the period text and the complete text.
                if (year != -1 && months != null)
                    mailData.Subject += $" {year}/{monthStr}";

                if (year != -1 && months != null)
                    mailData.Body = "This is your log file for " + periode + ": ";
                else 
                    mailData.Body = "This is your complete (whole time period) log file: ";
                foreach (string fileNameForDisplay in charingFiles.Values)
                {
                    mailData.Body += $"<{fileNameForDisplay}>\r\n";
                }

                foreach(string? fileName in charingFiles.Keys)
                {
                    if(!string.IsNullOrEmpty(fileName))
                        mailData.FileAttachements.Add(fileName);
                }
                // This check runs before the extra files are added, so plots alone do not remove
                // the "no log file found" note.
                if(mailData.FileAttachements.Count == 0)
                {
                    mailData.Body += $"\r\nNo log file found for the period.";
                }
                
                if(files != null && files.Count > 0)
                {
                    mailData.FileAttachements.AddRange(files);
                }

                if (!string.IsNullOrEmpty(additionalBody))
                    mailData.Body += $"\r\n\r\n{additionalBody}";
                
                // Queuing is skipped silently when Init has not created a client.
                _smtpClient?.AddMessageToQueue(mailData);

                string debugInfoPath = "";
                foreach (string? fileName in charingFiles.Keys)
                {
                    if (debugInfoPath != "")
                        debugInfoPath += "\r\n";
                    if (!string.IsNullOrEmpty(fileName))
                        debugInfoPath += $"log file <{fileName}>";
                    else
                        debugInfoPath += $"log file <{charingFiles[fileName]}> not found.";
                }
                
                PrintMessageToDebugSp($"SendMailToUser({idTag.Name} / {idTag.IdTag} / {address}) initiated ({debugInfoPath}).", false, true);

            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"SendMailToUser({idTag.Name} / {idTag.IdTag} / {address}) Exception: {ex.Message}", true);
            }
        }
        /// <summary>
        /// Zips every file from each selected history folder (the whole-period folder when months
        /// is null) into a zip next to that folder, then mails the zips that exist to the admin
        /// addresses, listing any files that could not be zipped.
        /// </summary>
        public void SendMailToAdmin(int year = -1, List<int>? months = null)
        {

            if (SendToAdresses.Count == 0)
            {
                PrintMessageToDebugSp("No admin mail address defined.", false, true);
                return;
            }

            List<string> zipPaths = new List<string>();
            if (months == null) {
                zipPaths.Add(ChargeStationHistoryLogger.GetHistoryPath(_historySubfolder, year, -1));
            }
            else {
                foreach (int month in months)
                {
                    zipPaths.Add(ChargeStationHistoryLogger.GetHistoryPath(_historySubfolder, year, month));
                }
            }

            Dictionary<string, int> zipPathes = new Dictionary<string, int>();
            List<string> filesNotZip = new List<string>();

            foreach (string dataPath in zipPaths) {
                // The zip suffix is the year, or "complete" plus today's date when year is -1;
                // e.g. folder X with year 2024 gives "X_2024.zip".
                string periode = year != -1 ? $"{year}" : "complete ("+DateTime.Now.ToShortDateString()+")";
                string zipPath = dataPath + "_" + periode + ".zip";

                string[] files = new string[0];
                int fileZipCount = 0;
                // If the folder cannot be read, the error is logged and files stays empty, so the
                // zip path is still recorded with a count of 0 and is attached only if the zip
                // already exists.
                try {
                    files = Directory.GetFiles(dataPath);
                }
                catch(Exception ex){
                    PrintMessageToDebugSp($"SendMailToAdmin() -> Error getting files of the desired path <{dataPath}>: {ex.Message}", true);
                }
                foreach (string file in files) {
                    try {
                        ZipTools.AddFileToBackupZipContainer(zipPath, file, dataPath);
                        fileZipCount++;
                    }
                    catch (Exception ex) {
                        PrintMessageToDebugSp($"Error adding file to zip:{ex.Message}", true);
                        filesNotZip.Add(file);
                    }
                }
                // Duplicate months give the same zip path, and Dictionary.Add then throws outside
                // the try below, so that exception reaches the caller.
                zipPathes.Add(zipPath, fileZipCount);
            }

            try {
                string monthStr = "";
                if (months != null) {
                    foreach (int month in months) {
                        if (monthStr != "")
                            monthStr += ",";
                        monthStr += month.ToString();
                    }
                }

                MailData mailData = new MailData();
                mailData.ToAddresses.AddRange(SendToAdresses);
                mailData.Subject = "Charge Logs";
                if (year != -1 && months != null)
                    mailData.Subject += $" {year}/{monthStr}";
                else
                    mailData.Subject += $" (complete)";

                bool filesFound = false;
                foreach (string path in zipPathes.Keys) {
                    if (File.Exists(path)) {
                        mailData.FileAttachements.Add(path);
                        filesFound = true;
                    }
                }

                if(year != -1 && months != null)
                    mailData.Body = $"This are the log files of {year}/{monthStr}";
                else
                    mailData.Body = "This are the complete (whole time period) log files.";
                if (!filesFound)
                    mailData.Body += $"\r\nNo files found.";
                // Names of files that failed to zip are added to the body, so the admin sees which
                // ones are missing from the attachments.
                if(filesNotZip.Count > 0)
                {
                    mailData.Body += $"\r\n\r\nThe following files could not be added to the zip file(s). Please check the sydefen log for details.";
                    mailData.Body += string.Join("\r\n", filesNotZip);
                }

                _smtpClient?.AddMessageToQueue(mailData);
                string debugInfoPath = "";
                foreach (string path in zipPathes.Keys)
                {
                    if (debugInfoPath != "")
                        debugInfoPath += "\r\n";
                    FileInfo fi = new FileInfo(path);
                    if(zipPathes[path] >= 0)
                        debugInfoPath += $"Added {zipPathes[path]} files to {fi.Name}";
                    else
                        debugInfoPath += $"no files found";
                }

                PrintMessageToDebugSp($"SendMailToAdmin({string.Join(";", SendToAdresses)}) initiated ({debugInfoPath}).", false, true);

            }
            catch(Exception ex) 
            {
                PrintMessageToDebugSp($"SendMailToAdmin() Exception: {ex.Message}", true);
            }
        }

        /// <summary>
        /// For a known id tag with SendAfterTransaction set, mails the user their whole-period log
        /// together with the transaction times, meter values and optional plot files. Unknown tags
        /// go to the fallback address instead, or are only logged when no fallback is set.
        /// </summary>
        public void SendTransactionMailToUser(TransactionData transaction, string debugHeader, string consumptionPlotFile = "", string chargePowerPlotFile = "") {
            try {
                // Start and end are shown in local time, or left empty when the transaction has no
                // value for them.
                string start = transaction.Started == null ? "" : transaction.Started.Value.ToLocalTime().ToString();
                string end = transaction.Endet == null ? "" : transaction.Endet.Value.ToLocalTime().ToString();

                if (transaction.IdTag != null && this.IdTags.ContainsKey(transaction.IdTag)) {
                    IdTagData user = this.IdTags[transaction.IdTag];
                    if (user.SendAfterTransaction) {
                        PrintMessageToDebugSp($"Sending mail to user with id-tag {transaction.IdTag} ({user.Name})");

                        // Negative meter values are shown as "n.a."; the kWh figure divides Wh by
                        // 1000 and rounds to 3 places, e.g. 12345 Wh gives 12.345.
                        string meterStart = transaction.MeterStart >= 0 ? transaction.MeterStart.ToString() : "n.a.";
                        string meterEnd = transaction.MeterEnd >= 0 ? transaction.MeterEnd.ToString() : "n.a.";
                        string meterTransfered = transaction.MeterTransfered >= 0 ? transaction.MeterTransfered.ToString() : "n.a.";
                        string meterTransferedInKwh = transaction.MeterTransfered >= 0 ? Math.Round(transaction.MeterTransfered / 1000.0f, 3).ToString() : "n.a.";

                        string additionalInfo = $"Transaction data: \r\nStarted {start}\r\nEnded {end}\r\nMeterStart {meterStart}\r\nMeterEnd {meterEnd}\r\nMeterTransfered [Wh] {meterTransfered}\r\nMeterTransfered [kWh] {meterTransferedInKwh}";
                        List<string>? files = new List<string>();
                        if (!string.IsNullOrEmpty(consumptionPlotFile))
                            files.Add(consumptionPlotFile);
                        if (!string.IsNullOrEmpty(chargePowerPlotFile))
                            files.Add(chargePowerPlotFile);
                        // Year -1 and null months make SendMailToUser attach the whole-period
                        // history file.
                        SendMailToUser(user, additionalInfo, -1,null, files);
                    }
                    else {
                        // The user is known but has the per-transaction flag off, so only a debug
                        // message is written.
                        PrintMessageToDebugSp($"User {transaction.IdTag} found, but transactional mail sending is disabled for that user.");
                    }
                }
                else {
                    if (string.IsNullOrEmpty(_unknownUserFallbackMAilAddress)) {
                        PrintMessageToDebugSp($"Sending mail to user with unknown id-tag {transaction.IdTag} not possible - no alternative mail address defined.");
                    }
                    else {
                        PrintMessageToDebugSp($"Sending mail to user with unknown id-tag {transaction.IdTag} (using alternative mail address)");
                        string meterStart = transaction.MeterStart >= 0 ? transaction.MeterStart.ToString() : "n.a.";
                        string meterEnd = transaction.MeterEnd >= 0 ? transaction.MeterEnd.ToString() : "n.a.";
                        string meterTransfered = transaction.MeterTransfered >= 0 ? transaction.MeterTransfered.ToString() : "n.a.";
                        string meterTransferedInKwh = transaction.MeterTransfered >= 0 ? Math.Round(transaction.MeterTransfered / 1000.0f, 3).ToString() : "n.a."; ;
                        string additionalInfo = $"Transaction data: \r\nStarted {start}\r\nEnded {end}\r\nMeterStart {meterStart}\r\nMeterEnd {meterEnd}\r\nMeterTransfered [Wh] {meterTransfered}\r\nMeterTransfered [kWh] {meterTransferedInKwh}";
                        // A temporary IdTagData with no mail address is built here. This makes
                        // SendMailToUser use the fallback address. Only plot paths that are not
                        // empty are passed.
                        SendMailToUser(new IdTagData() { Name = transaction.User, SendAfterTransaction = true, IdTag = transaction.IdTag }, additionalInfo, -1, null, new List<string>() { consumptionPlotFile, chargePowerPlotFile }.Where(f => !string.IsNullOrEmpty(f)).ToList());
                    }
                }
            }
            catch (Exception ex) {
                PrintMessageToDebugSp($"{debugHeader} Error sendiong mail to user for transaction {transaction.TransactionId}: {ex.Message}", true);
            }
        }

        /// <summary>
        /// Queues a mail with the caller's subject and body and no attachments.
        /// </summary>
        public void SendInfoMailToUser(IdTagData idTag, string subject, string body) {

            // This method uses the same address fallback as SendMailToUser. The addresses are
            // split on commas and semicolons.
            string address = string.IsNullOrEmpty(idTag.MailAddresses) ? _unknownUserFallbackMAilAddress : idTag.MailAddresses;
            if(string.IsNullOrEmpty(address))
            {
                PrintMessageToDebugSp($"No user/alternative mail address defined for idTag {idTag.IdTag}.", false, true);
                return;
            }

            try
            {
                MailData mailData = new MailData();
                mailData.ToAddresses.AddRange(address.Split(new char[] { ',', ';' }));

                mailData.Subject = subject;
                mailData.Body = body;

                // Nothing is queued when Init has not yet created a client.
                _smtpClient?.AddMessageToQueue(mailData);

                PrintMessageToDebugSp($"SendMailToUser({idTag.Name} / {idTag.IdTag} / {address}) initiated ({subject} / {body}).", false, true);
            }
            catch (Exception ex) {
                PrintMessageToDebugSp($"SendMailToUser({idTag.Name} / {idTag.IdTag} / {address}) Exception: {ex.Message}", true);
            }
        }

        /// <summary>
        /// Sends a plain mail to a comma- or semicolon-separated recipient list; an empty list
        /// returns without doing anything. A null list throws at Replace, which is outside the try.
        /// </summary>
        internal void SendMail(string recipients, string subject, string message)
        {
            recipients = recipients.Replace(";",",");
            if(string.IsNullOrEmpty(recipients)) {
                return;
            }
            try
            {
                MailData mailData = new MailData();
                // Splitting "a;b" after the replace gives the two recipients "a" and "b".
                mailData.ToAddresses.AddRange(recipients.Split(new char[] { ',' }));
                mailData.Subject = subject;
                mailData.Body = message;

                _smtpClient?.AddMessageToQueue(mailData);

                PrintMessageToDebugSp($"SendMail({subject}) initiated ({subject} / {message}).", false, true);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"SendMail({subject}) Exception: {ex.Message}", true);
            }
        }
    }
}
