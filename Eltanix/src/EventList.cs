/*
 * Wraps the top-level events JSON object: a version string and the EventItem list built from its
 * "events" array, in array order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Eltanix;

namespace Eltanix{
	/// <summary>
	/// EventList works as a container for all the events.
	/// </summary>
	public class EventList{
		#region constants
		public const string TAG_VERSION = "version";
		public const string TAG_EVENTS = "events";
		#endregion

		#region variables
		public string Version;
		public List<EventItem> Events;
		#endregion
		#region constructors
		/// <summary>
		/// This default instance always carries one placeholder EventItem.
		/// </summary>
		public EventList()
		{
			Version = "0";
			Events = new List<EventItem>();

			EventItem even = new EventItem();
			Events.Add(even);
		}
		/// <summary>
		/// Starts with Version "0" and an empty list, so a null object or missing keys still give
		/// an empty container.
		/// </summary>
		public EventList(Dictionary<string, System.Object> objectToParse)
		{
			Events = new List<EventItem>();
			Version = "0";

			Debug.Log("Object To parse: " + objectToParse);

			if(objectToParse != null)
			{
				Debug.Log("[MLPEvents] Constructor with: " + objectToParse);

				System.Object tempVersion;
				System.Object tempEvents;
				
				objectToParse.TryGetValue(TAG_VERSION, out tempVersion);
				
				if(tempVersion != null) 
					Version = (string) tempVersion;
				
				objectToParse.TryGetValue(TAG_EVENTS, out tempEvents);
				
				if(tempEvents != null)
				{
					// Throws InvalidCastException when "events" is not an array. Each element must
					// be an object, and a null element becomes an EventItem with all-default
					// fields.
					List<System.Object> events = (List<System.Object>) tempEvents;
					
					if(events != null)
					{
						foreach (object e in events)
						{
							EventItem newEvent = new EventItem((Dictionary<string, System.Object>) e);
							Events.Add(newEvent);
						}
					}
				}
			}
		}
		#endregion
	}
}
