/*
 * Parses a websocket push message into systems, each with a flat list of datapoint key and value
 * strings. Each level has its own try/catch, so a bad system or datapoint is skipped and the rest
 * is kept. Null is returned only when the text is not a JSON object.
 */
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.FreeAtHome.WebsocketEvent
{
	public class Sysapp
	{
		public string Id { get; set; }
		public List<Datapoint> Datapoints { get; set; }
	}


	public class Datapoint
	{
		/// <summary>
		/// The property name as sent; it is not split into device, channel and datapoint parts.
		/// </summary>
		public string HierarchicalId { get; set; }
		public string Value { get; set; }
	}


	public class WebsocketEvent
	{
		public List<Sysapp> Systems { get; set; }

		public static WebsocketEvent Parse(string json)
		{
			WebsocketEvent ret = new WebsocketEvent() { Systems = new List<Sysapp>()};
			Newtonsoft.Json.Linq.JObject jObject = null;
			try
			{
				jObject = Newtonsoft.Json.Linq.JObject.Parse(json);
			}
			catch
			{
				return null;
			}

			try
			{
				foreach (Newtonsoft.Json.Linq.JProperty jPropertySysApp in jObject.Children())
				{
					try
					{
						Sysapp sysApp = new Sysapp() { Id = jPropertySysApp.Name, Datapoints = new List<Datapoint>() };

						foreach (Newtonsoft.Json.Linq.JObject jValue in jPropertySysApp.Children())
						{
							try
							{
								Newtonsoft.Json.Linq.JObject jDatapoints = (Newtonsoft.Json.Linq.JObject)Common.GetJObject("datapoints", jValue, out _);
								// Without a "datapoints" object this throws and is caught, so that
								// system is still added with an empty list.
								foreach (Newtonsoft.Json.Linq.JProperty jPropertyDatapoint in jDatapoints.Children())
								{
									try
									{
										string hierarchicalId = jPropertyDatapoint.Name;
										// ToString() on a JSON string gives its raw text; objects
										// and arrays give their indented JSON text.
										string value = jPropertyDatapoint.Value.ToString();

										sysApp.Datapoints.Add(new Datapoint { HierarchicalId = hierarchicalId, Value = value });
									}
									catch (Exception e) { }
								}
							}
							catch { }
						}

						ret.Systems.Add(sysApp);
					}
					catch { }
				}

			}
			catch { }

			return ret;
		}
	}
	
}
