/*
 * Builds gnuplot charts of charging data for the OCPP component, publishes the resulting PNG
 * files, and updates per-connector energy totals after a transaction. GenerateChargePowerPlot
 * draws one connector's power and energy curves from the channel's sample buffer.
 * GenerateConsumptionPlot draws yearly, monthly or daily consumption bars from the filtered charge
 * history. Both write into PathDef.ApplicationCustomWww and return the file path, which
 * PublishImage then turns into a URL, either served locally or uploaded through UploadImage.
 * UpdateTotalEnergy is separate: it pushes the timestamps and meter totals of a finished
 * transaction to service points, the runtime store and the charge station bridge.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.GnuPlot;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.Settings;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
	public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		/// <summary>
		/// Returns a URL for an already rendered image in imageFileHttpUrl. When
		/// _Property_PublishImages is false, the URL points at the local REST service's
		/// CustomWebsite path. When it is true, the file is uploaded instead. A failure to create
		/// the www folder sets the result to false but does not stop the rest of the method.
		/// </summary>
		private bool PublishImage(string outputFileWithPath, out string imageFileHttpUrl)
		{
			bool result = true;
			imageFileHttpUrl = string.Empty;
			string iP_Adress = "";
			if (!_Property_PublishImages)
			{
				string fileName = Path.GetFileName(outputFileWithPath);
				iP_Adress = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
				string wCFCommunicationRestPort = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
				string text = "http";
				// Only a server installation can switch to https; any other process always builds
				// an http URL.
				if (AppFunctions.IsServer())
				{
					text = ((!ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode()) ? "http" : "https");
				}
				imageFileHttpUrl = text + "://" + iP_Adress + ":" + wCFCommunicationRestPort + "/Sydefen.RESTServices/CustomWebsite/" + fileName;
			}
			if (!Directory.Exists(PathDef.ApplicationCustomWww))
			{
				PrintMessageToDebugSp("(Plots) WWW folder " + PathDef.ApplicationCustomWww + " does not exists. Try to create.", isErrorMessage: true, isWarningMessage: true);
				try
				{
					Directory.CreateDirectory(PathDef.ApplicationCustomWww);
				}
				catch (Exception ex)
				{
					result = false;
					PrintMessageToDebugSp("(Plots) Error creating html root folder " + PathDef.ApplicationCustomWww + ": " + ex.Message, isErrorMessage: true, isWarningMessage: true);
				}
			}
			if (!_Property_PublishImages)
			{
				// The URL was already assembled above, so an empty IP leaves a URL with no host;
				// it is reported as a failure and not logged as a success.
				if (string.IsNullOrEmpty(iP_Adress))
				{
					PrintMessageToDebugSp("(Plots) Could not create http url as sydefen ip is unknown (maybe running in editor)");
					result = false;
				}
				else
				{
					PrintMessageToDebugSp("(Plots) Generated new image at http-url <" + imageFileHttpUrl + ">", isErrorMessage: false, isWarningMessage: true);
				}
			}
			else
			{
				try
				{
					if (UploadImage(outputFileWithPath, out imageFileHttpUrl))
					{
						PrintMessageToDebugSp("(Plots) Generated new image at http-url <" + imageFileHttpUrl + ">", isErrorMessage: false, isWarningMessage: true);
					}
					else
					{
						PrintMessageToDebugSp("(Plots) Error uploading image to http-url <" + imageFileHttpUrl + ">", isErrorMessage: false, isWarningMessage: true);
						result = false;
					}
				}
				catch (Exception ex2)
				{
					result = false;
					PrintMessageToDebugSp("(Plots) Exception uploading image to http-url <" + imageFileHttpUrl + ">: " + ex2.Message, isErrorMessage: true);
				}
			}
			return result;
		}

		/// <summary>
		/// Uploads the image and reports the public URL in url. The destination name is prefixed
		/// with the solution ID plus an underscore, so images from different solutions with the
		/// same file name get different names. Failures are logged here only when the upload helper
		/// supplied an error message.
		/// </summary>
		public bool UploadImage(string ImageFileName, out string url)
		{
			bool flag = false;
			string destFileName = ComponentModel.Facade.ComponentModelFacade.Singleton.GetSolutionID().ID.ToString() + "_" + Path.GetFileName(ImageFileName);
			string errorMessage = "";
			url = "";
			if (!_Property_UseUserDefinedFtpConnection)
			{
				// Without a user-defined FTP connection, the file goes over HTTP under
				// componentNameImages with the PNG content type.
				flag = UploadHelper.UploadFileHttp(ImageFileName, destFileName, componentNameImages, out url, out errorMessage, "", "image/png");
			}
			else
			{
				try
				{
					// The FTP client is created lazily on the first upload and reused afterwards.
					if (_FtpClient == null)
					{
						SetFtpClient();
					}
					int uploadDelaySeconds = 0;
					if (AppFunctions.IsServer())
					{
						// The configured upload delay applies only on a server; elsewhere it stays
						// 0 seconds.
						uploadDelaySeconds = ServerConfigSettingsManager.Singleton.GetEsankeyUploadDelay();
					}
					string subFolder = (_Property_UseUserDefinedFtpConnection ? _Property_UserDefinedFtpConnection.SubFolder : null);
					string publishUrlBase = (_Property_UseUserDefinedFtpConnection ? _Property_UserPublishUrlBase : null);
					flag = UploadHelper.UploadFileFtp(_FtpClient, ImageFileName, destFileName, "", "gnuplot", uploadDelaySeconds, out url, out errorMessage, subFolder, publishUrlBase, false);
				}
				catch (Exception ex)
				{
					// Setup and transfer exceptions are turned into an error message, so the
					// caller gets false instead of an exception.
					errorMessage = "Error setup FTP connection/sending per FTP: " + ex.Message;
					flag = false;
				}
			}
			if (!flag && !string.IsNullOrEmpty(errorMessage))
			{
				PrintMessageToDebugSp("(Plots) UploadImage() Error: " + errorMessage, isErrorMessage: true);
			}
			return flag;
		}

		/// <summary>
		/// Returns the energy series restricted to the timestamps still present in the power
		/// series. This keeps both curves the same length after RemoveTrailingZeros has shortened
		/// the power data. Values always come from dtEnergyData.
		/// </summary>
		private SortedDictionary<DateTime, double> MapToPowerData(SortedDictionary<DateTime, double> dtPowerData, SortedDictionary<DateTime, double> dtEnergyData)
		{
			SortedDictionary<DateTime, double> sortedDictionary = new SortedDictionary<DateTime, double>();
			foreach (DateTime key2 in dtEnergyData.Keys)
			{
				if (dtPowerData.ContainsKey(key2))
				{
					sortedDictionary.Add(key2, dtEnergyData[key2]);
				}
			}
			return sortedDictionary;
		}

		/// <summary>
		/// Cuts a run of zero values off the end of the series but keeps the first zero of that
		/// run, so the curve still drops back to zero. Example: values 5,3,0,0 leave num at 1 after
		/// the loop, then 2, and GetRange(0,3) keeps 5,3,0. If every value is zero, only the first
		/// entry is kept. An empty series, or one that does not end in zero, is returned unchanged.
		/// </summary>
		private static SortedDictionary<DateTime, double> RemoveTrailingZeros(SortedDictionary<DateTime, double> data)
		{
			List<KeyValuePair<DateTime, double>> list = data.ToList();
			int num = list.Count - 1;
			while (num >= 0 && list[num].Value == 0.0)
			{
				num--;
			}
			num++;
			// Here num is past the last index only when the last value is non-zero, so there is
			// nothing to trim.
			if (num > list.Count - 1)
			{
				return data;
			}
			return new SortedDictionary<DateTime, double>(list.GetRange(0, num + 1).ToDictionary((KeyValuePair<DateTime, double> kvp) => kvp.Key, (KeyValuePair<DateTime, double> kvp) => kvp.Value));
		}

		/// <summary>
		/// Renders the power (kW, left axis) and energy (kWh, right axis) curves of one connector
		/// to a PNG and returns its path in outputFileWithPath. A non-empty specifiedFileName
		/// overrides the generated name. Returns false when fewer than two usable samples remain or
		/// when gnuplot fails; exceptions are logged and also give false.
		/// </summary>
		private bool GenerateChargePowerPlot(OCPPChannel channel, int connectorId, out string outputFileWithPath, string idTag = "", bool addTimeStamp = false, string specifiedFileName = "")
		{
			bool flag = false;
			outputFileWithPath = "";
			try
			{
				PrintMessageToDebugSp($"{GetDebugHeader(channel, connectorId)} (Plots) GenerateChargePowerPlot(idTag={idTag}, addTimeStamp={addTimeStamp}) called.", isErrorMessage: false, isWarningMessage: true);
				DateTime dateTime = DateTime.MinValue;
				// num and num2 track the highest power and energy values, starting at 11 kW and 10
				// kWh. This gives the axes a minimum height even for small sessions.
				double num = 11.0;
				double num2 = 10.0;
				SortedDictionary<DateTime, double> sortedDictionary = new SortedDictionary<DateTime, double>();
				SortedDictionary<DateTime, double> sortedDictionary2 = new SortedDictionary<DateTime, double>();
				double num3 = 0.0;
				foreach (KeyValuePair<DateTime, OCPPChannel.ChargePowerDatapoints> chargePowerDatum in channel.GetChargePowerData(connectorId))
				{
					double item = (double)chargePowerDatum.Value.Power / 1000.0;
					double num4 = chargePowerDatum.Value.EnergyTransfered / 1000.0;
					// Energy is kept non-decreasing: a reading below the previous one is replaced
					// by the previous value. Example: readings 4.0, 3.2, 4.5 kWh are plotted as
					// 4.0, 4.0, 4.5.
					if (num4 < num3)
					{
						num4 = num3;
					}
					num3 = num4;
					sortedDictionary.Add(chargePowerDatum.Key, item);
					sortedDictionary2.Add(chargePowerDatum.Key, num4);
					if (item > num)
					{
						num = item;
					}
					if (num4 > num2)
					{
						num2 = num4;
					}
					// dateTime records the first sample's timestamp, or DateTime.Now when there
					// are no samples.
					if (dateTime == DateTime.MinValue)
					{
						dateTime = chargePowerDatum.Key;
					}
				}
				if (dateTime == DateTime.MinValue)
				{
					dateTime = DateTime.Now;
				}
				string xMax = "";
				// With fewer than two samples, two zero points for today and tomorrow are added so
				// the series has a time range. The CSV export and the date label are skipped in
				// that case.
				if (sortedDictionary.Count < 2)
				{
					sortedDictionary.Add(DateTime.Today, 0.0);
					sortedDictionary.Add(DateTime.Today.AddDays(1.0), 0.0);
					sortedDictionary2.Add(DateTime.Today, 0.0);
					sortedDictionary2.Add(DateTime.Today.AddDays(1.0), 0.0);
				}
				else
				{
					sortedDictionary = RemoveTrailingZeros(sortedDictionary);
					// Power is trimmed first, so the energy lookup below always finds each
					// remaining power key.
					sortedDictionary2 = MapToPowerData(sortedDictionary, sortedDictionary2);
					List<string> list = new List<string>();
					foreach (DateTime key3 in sortedDictionary.Keys)
					{
						double num5 = sortedDictionary2[key3];
						// Each CSV line is timestamp;power;energy, converted back to W and Wh by
						// multiplying by 1000.
						list.Add($"{key3};{sortedDictionary[key3] * 1000.0};{num5 * 1000.0}");
						if (string.IsNullOrEmpty(xMax))
						{
							// The x-axis label becomes the date of the first sample, e.g.
							// "05.03.2024".
							xMax = key3.ToString("dd.MM.yyyy");
						}
					}
					string contents = string.Join(Environment.NewLine, list);
					try
					{
						string str = (addTimeStamp ? ("_" + DateTime.Now.ToString("yyyyMMdd_HHmmss")) : "");
						// The diagnostic CSV goes to HistorySubfolder\tmp under the service
						// folder. A timestamp suffix keeps successive exports apart. Any failure
						// while writing it is ignored and does not stop the plot.
						string text = $"{PathDef.SydefenServiceFolder}\\{HistorySubfolder}\\tmp\\{channel.Name}({connectorId})_transactionChargePower" + str + ".csv";
						FileInfo fileInfo = new FileInfo(text);
						if (!Directory.Exists(fileInfo.Directory.FullName))
						{
							Directory.CreateDirectory(fileInfo.Directory.FullName);
						}
						File.WriteAllText(text, contents);
					}
					catch
					{
					}
				}
				// A series that was all zeros has been cut to a single point by
				// RemoveTrailingZeros, so it ends here with false.
				if (sortedDictionary.Count < 2)
				{
					return false;
				}
				Color foreColor = _Property_GnuplotConfiguration.ForeColor;
				Color backColor = _Property_GnuplotConfiguration.BackColor;
				// The connector number appears in the title only for channels that do not have
				// exactly one connector.
				string text2 = ((channel.NumberOfConenctors != 1) ? $"{channel.Name} ({connectorId})" : channel.Name);
				DiagramInfo info = new DiagramInfo
				{
					ForeColor = $"#{foreColor.R:X2}{foreColor.G:X2}{foreColor.B:X2}",
					BackColor = $"#{backColor.R:X2}{backColor.G:X2}{backColor.B:X2}",
					Title = (text2.Replace("_", "-") ?? ""),
					LabelX = (xMax ?? ""),
					LabelY = "Power [kW]",
					LabelY2 = "Energy [kWh]",
					TimeFormatCsv = "%Y-%m-%d %H:%M:%S",
					AdditionalLines = new List<string> { "unset key" },
					PieChartPlotLines = new List<string>(),
					SpecificPlotLines = new List<string>(),
					BarChart = false,
					PieChart = false,
					YMin = 0,
					YMax = (int)Math.Ceiling(num),
					Y2Min = 0,
					Y2Max = (int)Math.Ceiling(num2),
					ReslolutionX = _Property_GnuplotConfiguration.RES_X,
					ReslolutionY = _Property_GnuplotConfiguration.RES_Y,
					FontsizeTitle = 15,
					FontsizeText = 13,
					FontsizeAxis = 12,
					LineWidth = 4,
					OffsetLableX = 1,
					OffsetLableY = 1,
					OffsetLableY2 = 0,
					MarginLeft = 12,
					MarginRight = 6,
					MarginBottom = 5,
					MarginTop = 6,
					ShowGrid = false,
					GridThickness = 1.0,
					FilledCurves = false,
					SecondaryAxis = true
				};
				Color graphColor = _Property_GnuplotConfiguration.GraphColor;
				GraphData item2 = new GraphData
				{
					DataFile = string.Format("{0}ocpp_{1}_{2}_power.csv", Path.GetTempPath(), base.ID, StringFunctions.ReplaceCharactersNotAllowedInFileSystem($"{channel.Name}_Con{connectorId}")),
					DatetimeFloatValues = GnuPlotHelper.ConvertData(sortedDictionary),
					GraphColorHexString = $"#{graphColor.R:X2}{graphColor.G:X2}{graphColor.B:X2}",
					LineWidth = 4,
					Name = "kWh",
					PlotType = Sydefen.Definitions.GnuplotCommon.PlotTypes.TimeSeries,
					SecondaryAxis = false
				};
				graphColor = Colors.Orange;
				GraphData item3 = new GraphData
				{
					DataFile = string.Format("{0}ocpp_{1}_{2}_energy.csv", Path.GetTempPath(), base.ID, StringFunctions.ReplaceCharactersNotAllowedInFileSystem($"{channel.Name}_Con{connectorId}")),
					DatetimeFloatValues = GnuPlotHelper.ConvertData(sortedDictionary2),
					GraphColorHexString = $"#{graphColor.R:X2}{graphColor.G:X2}{graphColor.B:X2}",
					LineWidth = 2,
					Name = "kWh",
					PlotType = Sydefen.Definitions.GnuplotCommon.PlotTypes.TimeSeries,
					SecondaryAxis = true
				};
				List<GraphData> graphDataList = new List<GraphData> { item2, item3 };
				// The x range is pinned to the first and last power timestamps so both curves span
				// the same interval.
				if (item2.DatetimeFloatValues.Count > 0)
				{
					info.XMin = item2.DatetimeFloatValues.First().Key.ToString("yyyy-MM-dd HH:mm:ss");
					info.XMax = item2.DatetimeFloatValues.Last().Key.ToString("yyyy-MM-dd HH:mm:ss");
				}
				string templateFileName = _Property_PlotTemplate;
				// The gnuplot template is found under the install location read from the current
				// user's registry; the application base directory is the fallback.
				string directoryNameClient = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Northwind Controls\\EisBär SCADA 3.0", "InstallLocation", null);
				if (directoryNameClient == null)
				{
					directoryNameClient = AppDomain.CurrentDomain.BaseDirectory;
				}
				if (!directoryNameClient.EndsWith("\\"))
				{
					directoryNameClient += "\\";
				}
				templateFileName = directoryNameClient + "\\gnuplot\\scripts\\template_plot_time_series.gpl";
				// The path joins a trailing backslash with a leading one, so doubled backslashes
				// are collapsed here.
				templateFileName = templateFileName.Replace("\\\\", "\\");
				outputFileWithPath = specifiedFileName;
				if (string.IsNullOrEmpty(outputFileWithPath))
				{
					string fileName = channel.GenerateChargePowerPlotFileName(base.ID, connectorId, idTag, addTimeStamp);
					fileName = StringFunctions.ReplaceCharactersNotAllowedInFileSystem(fileName).Replace(" ", "_");
					outputFileWithPath = Path.Combine(PathDef.ApplicationCustomWww, fileName);
				}
				try
				{
					// Any existing image is deleted first, so a failed render cannot leave an
					// older image under the same name. A delete failure is only logged, and the
					// render is still attempted.
					if (File.Exists(outputFileWithPath))
					{
						File.Delete(outputFileWithPath);
					}
				}
				catch (Exception)
				{
					flag = false;
					PrintMessageToDebugSp("(Plots) Error deleting file <" + outputFileWithPath + ">", isErrorMessage: false, isWarningMessage: true);
				}
				flag = GnuPlotHelper.PlotMultipleGraphs(graphDataList, info, GetID().ToString(), outputFileWithPath, templateFileName, "ChargePowerPlot", out var errorMessage, "yyyy-MM-dd HH:mm:ss");
				if (flag)
				{
					PrintMessageToDebugSp("(Plots) GenerateChargePowerPlot() Succeeded: " + errorMessage, false, true, 3);
				}
				else
				{
					PrintMessageToDebugSp("(Plots) GenerateChargePowerPlot() Error: " + errorMessage, isErrorMessage: true);
				}
			}
			catch (Exception ex)
			{
				PrintMessageToDebugSp("(Plots) GenerateChargePowerPlot() Exception: " + ex.Message, isErrorMessage: true);
			}
			return flag;
		}

		/// <summary>
		/// Renders a bar chart of consumption for a station (isStationId) or an ID tag. Years
		/// covers every year from 2020 to now. MonthsOfYear covers the current year, or the
		/// previous one if last is set. DaysOfMonth covers monthToPlot, or the current month, or
		/// the previous month if last is set. Every bucket gets a bar, with 0 when no summary
		/// exists. Any exception is swallowed and yields false.
		/// </summary>
		private bool GenerateConsumptionPlot(string id, bool isStationId, bool last, ConsumptionPlotType type, out string outputFileWithPath, DateTime? monthToPlot = null)
		{
			bool result = false;
			outputFileWithPath = "";
			DateTime dateTime = DateTime.MinValue;
			try
			{
				// num is the y-axis step; num2 tracks the highest bar and starts at that step, so
				// an all-zero chart still gets a 10 kWh axis.
				int num = 10;
				double num2 = num;
				// Keys are the bucket numbers (year, month 1–12 or day 1–31), which also serve as
				// x positions of the bars.
				SortedDictionary<float, ValueData> sortedDictionary = new SortedDictionary<float, ValueData>();
				string text = (isStationId ? "station" : "user");
				PrintMessageToDebugSp($"(Plots) Create consumption plot ({type}) for {text} <{id}>", isErrorMessage: false, isWarningMessage: true);
				List<string> list;
				List<string> list2;
				List<string> list3;
				string text2;
				string text3;
				if (type == ConsumptionPlotType.Years)
				{
					DateTime now = DateTime.Now;
					dateTime = new DateTime(2020, 1, 1);
					DateTime endDate = now;
					// History is fetched once for the whole range; endRecord is passed with it to
					// every per-bucket summary.
					SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> filteredHistory = GetFilteredHistory(id, isStationId, dateTime, endDate, out var endRecord);
					// The loop includes the current year, so it yields one bar per year from 2020
					// onwards.
					for (DateTime startDate = dateTime; startDate.Year <= now.Year; startDate = startDate.AddYears(1))
					{
						ChargeStationHistoryLogger.SumarizeData sumarizeData = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(startDate.Date, startDate.Date.AddYears(1), filteredHistory, endRecord);
						if (sumarizeData != null && sumarizeData.TransferedAndLogged.HasValue)
						{
							// Summed amounts are divided by 1000 to give the kWh shown on the
							// chart.
							double num3 = (double)sumarizeData.TransferedAndLogged / 1000.0;
							sortedDictionary.Add(startDate.Date.Year, new ValueData
							{
								Value = (float)num3,
								Label = startDate.Date.Year.ToString(_Property_Culture.Ci)
							});
							if (num2 < num3)
							{
								num2 = num3;
							}
						}
						else
						{
							sortedDictionary.Add(startDate.Date.Year, new ValueData
							{
								Value = 0f,
								Label = startDate.Date.Year.ToString(_Property_Culture.Ci)
							});
						}
					}
				}
				else if (type == ConsumptionPlotType.MonthsOfYear)
				{
					DateTime now2 = DateTime.Now;
					dateTime = new DateTime(now2.Year, 1, 1);
					if (last)
					{
						dateTime = dateTime.AddYears(-1);
					}
					DateTime endDate2 = dateTime.AddYears(1);
					SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> filteredHistory2 = GetFilteredHistory(id, isStationId, dateTime, endDate2, out var endRecord2);
					DateTime dateTime2;
					// The loop stops when AddMonths moves into the next year, giving exactly 12
					// buckets.
					for (DateTime startDate2 = dateTime; startDate2.Year == dateTime.Year; startDate2 = startDate2.AddMonths(1))
					{
						ChargeStationHistoryLogger.SumarizeData sumarizeData2 = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(startDate2.Date, startDate2.Date.AddMonths(1), filteredHistory2, endRecord2);
						if (sumarizeData2 != null && sumarizeData2.TransferedAndLogged.HasValue)
						{
							double num4 = (double)sumarizeData2.TransferedAndLogged / 1000.0;
							dateTime2 = startDate2.Date;
							sortedDictionary.Add(dateTime2.Month, new ValueData
							{
								Value = (float)num4,
								Label = dateTime2.Month.ToString(_Property_Culture.Ci)
							});
							if (num2 < num4)
							{
								num2 = num4;
							}
						}
						else
						{
							dateTime2 = startDate2.Date;
							sortedDictionary.Add(dateTime2.Month, new ValueData
							{
								Value = 0f,
								Label = startDate2.Date.Month.ToString(_Property_Culture.Ci)
							});
						}
					}
				}
				else if (type == ConsumptionPlotType.DaysOfMonth)
				{
					DateTime now3 = DateTime.Now;
					dateTime = new DateTime(now3.Year, now3.Month, 1);
					// An explicit monthToPlot takes precedence over last.
					if (monthToPlot.HasValue)
					{
						dateTime = new DateTime(monthToPlot.Value.Year, monthToPlot.Value.Month, 1);
					}
					else if (last)
					{
						dateTime = dateTime.AddMonths(-1);
					}
					DateTime endDate3 = dateTime.AddMonths(1);
					SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> filteredHistory3 = GetFilteredHistory(id, isStationId, dateTime, endDate3, out var endRecord3);
					DateTime dateTime2;
					// The loop runs until the month changes, so it adapts to month length;
					// February 2024 yields 29 buckets.
					for (DateTime startDate3 = dateTime; startDate3.Month == dateTime.Month; startDate3 = startDate3.AddDays(1.0))
					{
						ChargeStationHistoryLogger.SumarizeData sumarizeData3 = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(startDate3.Date, startDate3.Date.AddDays(1.0), filteredHistory3, endRecord3);
						// Daily buckets use Transfered, while yearly and monthly buckets use
						// TransferedAndLogged.
						if (sumarizeData3 != null && sumarizeData3.Transfered.HasValue)
						{
							double num5 = (double)sumarizeData3.Transfered / 1000.0;
							dateTime2 = startDate3.Date;
							sortedDictionary.Add(dateTime2.Day, new ValueData
							{
								Value = (float)num5,
								Label = dateTime2.Day.ToString(_Property_Culture.Ci)
							});
							if (num2 < num5)
							{
								num2 = num5;
							}
						}
						else
						{
							dateTime2 = startDate3.Date;
							sortedDictionary.Add(dateTime2.Day, new ValueData
							{
								Value = 0f,
								Label = startDate3.Date.Day.ToString(_Property_Culture.Ci)
							});
						}
					}
				}
				list = new List<string>();
				list2 = new List<string>();
				list3 = new List<string>();
				text2 = "unknown";
				// The display name comes from the serial-to-channel map for stations or the ID tag
				// table for users, and stays "unknown" when the id is not found.
				if (isStationId)
				{
					if (_mapSerialToChannel.ContainsKey(id))
					{
						text2 = _mapSerialToChannel[id].Name;
					}
				}
				else if (IdTags.ContainsKey(id))
				{
					text2 = IdTags[id].Name;
				}
				if (text2.Contains("_"))
				{
					text2 = text2.Replace("_", "-");
				}
				// The title's date part depends on the type: "MMMM yyyy" in the component's
				// culture for days, "yyyy" for months, "Yearly" for years. The id and name are
				// then appended.
				text3 = (dateTime.ToString("MMMM yyyy", _Property_Culture.Ci) ?? "");
				string xLabel = _Property_GnuplotConfiguration.X_LABEL_DAY;
				if (type == ConsumptionPlotType.MonthsOfYear)
				{
					text3 = (dateTime.ToString("yyyy", _Property_Culture.Ci) ?? "");
					xLabel = _Property_GnuplotConfiguration.X_LABEL_MONTH;
				}
				if (type == ConsumptionPlotType.Years)
				{
					text3 = "Yearly";
					xLabel = "";
				}
				text3 = text3 + " - " + id + " (" + text2 + ")";
				Color foreColor = _Property_GnuplotConfiguration.ForeColor;
				Color backColor = _Property_GnuplotConfiguration.BackColor;
				DiagramInfo diagramInfo = new DiagramInfo
				{
					ForeColor = $"#{foreColor.R:X2}{foreColor.G:X2}{foreColor.B:X2}",
					BackColor = $"#{backColor.R:X2}{backColor.G:X2}{backColor.B:X2}",
					Title = text3,
					LabelX = xLabel,
					LabelY = _Property_GnuplotConfiguration.Y_LABEL,
					TimeFormatCsv = "%Y-%m-%d %H:%M:%S",
					AdditionalLines = list3,
					BarChart = true,
					PieChart = false,
					PieChartPlotLines = list,
					SpecificPlotLines = list2,
					YMin = 0,
					YMax = num * (int)Math.Ceiling(num2 / (double)num)
				};
				Color graphColor = _Property_GnuplotConfiguration.GraphColor;
				GraphData item = new GraphData
				{
					DataFile = string.Format("{0}ocpp_{1}_{2}.csv", Path.GetTempPath(), base.ID, StringFunctions.ReplaceCharactersNotAllowedInFileSystem(text3)),
					LabledFloatFloatValues = sortedDictionary,
					GraphColorHexString = $"#{graphColor.R:X2}{graphColor.G:X2}{graphColor.B:X2}",
					LineWidth = 4,
					Name = "kWh",
					PlotType = Sydefen.Definitions.GnuplotCommon.PlotTypes.Scatter,
					SecondaryAxis = false
				};
				List<GraphData> graphDataList = new List<GraphData> { item };
				// The x range extends one unit past the first and last bucket so the outer bars
				// are not cut off. Example: months span 0 to 13.
				diagramInfo.XMin = (sortedDictionary.Keys.Min() - 1f).ToString();
				diagramInfo.XMax = (sortedDictionary.Keys.Max() + 1f).ToString();
				string text4 = _Property_PlotTemplate;
				string directoryNameClient;
				// Reads the install location from the registry and uses the application base
				// directory when it is absent.
				for (directoryNameClient = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Northwind Controls\\EisBär SCADA 3.0", "InstallLocation", null); directoryNameClient == null; directoryNameClient = AppDomain.CurrentDomain.BaseDirectory)
				{
				}
				// Unlike the power plot, the template file name here comes from the
				// _Property_PlotTemplate setting.
				text4 = directoryNameClient + "\\gnuplot\\scripts\\" + _Property_PlotTemplate;
				text4 = text4.Replace("\\\\", "\\");
				// A creation timestamp in the name gives each rendering its own file.
				string fileName = string.Format("ocpp_{0}_{1}_{2}.png", base.ID, text3, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"));
				fileName = StringFunctions.ReplaceCharactersNotAllowedInFileSystem(fileName).Replace(" ", "_");
				outputFileWithPath = Path.Combine(PathDef.ApplicationCustomWww, fileName);
				try
				{
					if (File.Exists(outputFileWithPath))
					{
						File.Delete(outputFileWithPath);
					}
				}
				catch (Exception)
				{
					result = false;
					PrintMessageToDebugSp("(Plots) Error deleting file <" + outputFileWithPath + ">", isErrorMessage: false, isWarningMessage: true);
				}
				result = GnuPlotHelper.PlotMultipleGraphs(graphDataList, diagramInfo, GetID().ToString(), outputFileWithPath, text4, "ConsumptionPlot", out var errorMessage, "HH:mm:ss");
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// After a transaction, updates the connector's first and last transaction timestamps and
		/// its counted and real energy totals. Each result is published to service points, and the
		/// timestamps and counted total are persisted with RuntimeValuesStore. Null transactions
		/// and negative connector IDs are ignored, and exceptions are only logged.
		/// </summary>
		private void UpdateTotalEnergy(OCPPChannel channel, TransactionData transaction)
		{
			try
			{
				if (transaction != null && transaction.ConnectorId >= 0)
				{
					// The first-transaction timestamp is set once: only while it is still unset
					// and the transaction has an end time, stored as UTC on the channel.
					if (channel.GetFirstTransactionTimestamp(transaction.ConnectorId) == DateTime.MinValue && transaction.Endet.HasValue)
					{
						UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "FirstTransactionTimestamp", transaction.ConnectorId), transaction.Endet, useChannelDir: false);
						channel.SetFirstTransactionTimestamp(transaction.ConnectorId, transaction.Endet.Value.UtcDateTime);
						RuntimeValuesStore("FirstTransactionTimestamps");
					}
					UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "LastTransactionTimestamp", transaction.ConnectorId), transaction.Endet, useChannelDir: false);
					// The service point receives the transaction's end time, while the channel
					// stores the current UTC time as the last transaction timestamp.
					channel.SetLastTransactionTimestamp(transaction.ConnectorId, DateTime.UtcNow);
					RuntimeValuesStore("LastTransactionTimestamps");
					// The total must be updated with MeterEnd before the reads below, which
					// publish the new value.
					channel.UpdateTotalEnergy(transaction.ConnectorId, transaction.MeterEnd);
					UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeter", transaction.ConnectorId), channel.GetTotalEnergy(transaction.ConnectorId), useChannelDir: false);
					RuntimeValuesStore("TotalEnergyMeters");
					// The "Real" variant reads the total with useMeterStart set; both variants
					// also go to the charge station bridge.
					UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeterReal", transaction.ConnectorId), channel.GetTotalEnergy(transaction.ConnectorId, useMeterStart: true), useChannelDir: false);
					SendDataToChargePointBridge(channel, transaction.ConnectorId, ChargeStationBridgeDataKeys.TotalEnergyMeterCounted, channel.GetTotalEnergy(transaction.ConnectorId));
					SendDataToChargePointBridge(channel, transaction.ConnectorId, ChargeStationBridgeDataKeys.TotalEnergyMeterReal, channel.GetTotalEnergy(transaction.ConnectorId, useMeterStart: true));
				}
			}
			catch (Exception ex)
			{
				PrintMessageToDebugSp("Exception in UpdateTotalEnergy(): " + ExceptionHelper.GetaAllMessages(ex));
			}
		}
	}
}
