using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.Commands.Exceptions;


using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Presentation.ServiceFaults
{
	/// <summary>
	/// Service fault info handler.
	/// </summary>
	public sealed class ServiceFaultInfoHandler
	{
		/// <summary>
		/// A key stays in the store until removed, even if its list becomes empty, and it still
		/// counts toward HasFaults then.
		/// </summary>
		private readonly Dictionary<string, List<ServiceFaultInfo>> faults = new Dictionary<string, List<ServiceFaultInfo>>();

		/// <summary>
		/// Occurs when faults changed, or cleared.
		/// </summary>
		public event EventHandler<NotifyServiceFaultEventArgs> FaultsChanged;

		/// <summary>
		/// Gets whether present with faults.
		/// </summary>
		public bool HasFaults
		{
			get { return faults.Count > 0; }
		}

		/// <summary>
		/// Gets faults for key.
		/// </summary>
		/// <param name="key">Key for faults.</param>
		/// <returns>Collection of faults.</returns>
		public IEnumerable<ServiceFaultInfo> GetFaults(string key)
		{
			if (!faults.ContainsKey(key))
			{
				return Enumerable.Empty<ServiceFaultInfo>();
			}

			var faultsForKey = faults[key];
			// The stored list itself is returned, so callers see later changes and must not modify
			// it.
			return faultsForKey;
		}

		/// <summary>
		/// Adds faults to provided key list.
		/// </summary>
		/// <param name="key">Key for faults.</param>
		/// <param name="fault">Fault to add.</param>
		public void AddFault(string key, ServiceFaultInfo fault)
		{
			if (!faults.ContainsKey(key))
			{
				faults.Add(key, new List<ServiceFaultInfo>());
			}

			// Newest fault first, and duplicates are allowed here, unlike in AddFaultIfNecessary,
			// which appends at the end.
			faults[key].Insert(0, fault);
			RaiseFaultsChanged(key);
		}

		/// <summary>
		/// Adds faults to provided key list.
		/// </summary>
		/// <param name="key">Key for faults.</param>
		/// <param name="kind">Kind of fault.</param>
		/// <param name="localizedMessage">Fault message.</param>
		public void AddFault(string key, ServiceFaultKind kind, string localizedMessage)
		{
			AddFault(key, new ServiceFaultInfo(kind, localizedMessage));
		}

		/// <summary>
		/// Removes all faults for key.
		/// </summary>
		/// <param name="key">Key for faults.</param>
		public void RemoveFault(string key)
		{
			if (faults.ContainsKey(key))
			{
				faults.Remove(key);
				RaiseFaultsChanged(key);
			}
		}

		/// <summary>
		/// Add a fault if it is not already present.
		/// </summary>
		/// <param name="key">Fault key.</param>
		/// <param name="kind">Kind of fault.</param>
		/// <param name="localizedMessage">Fault message.</param>
		/// <param name="removeAllOthers">Remove all faults with the same key, that does not match the new one.</param>
		public void AddFaultIfNecessary(string key, ServiceFaultKind kind, string localizedMessage, bool removeAllOthers = false)
		{
			var newFault = new ServiceFaultInfo(kind, localizedMessage);
			AddFaultIfNecessary(key, newFault, removeAllOthers);
		}

		/// <summary>
		/// Add a fault if it is not already present.
		/// </summary>
		/// <param name="key">Fault key.</param>
		/// <param name="fault">Fault info.</param>
		/// <param name="removeAllOthers">Remove all faults with the same key, that does not match the new one.</param>
		public void AddFaultIfNecessary(string key, ServiceFaultInfo fault, bool removeAllOthers = false)
		{
			List<ServiceFaultInfo> list;
			if (!faults.TryGetValue(key, out list))
			{
				faults.Add(key, list = new List<ServiceFaultInfo>());
			}

			// With removeAllOthers every entry different from the new fault is dropped, leaving at
			// most the matching one.
			bool raiseFaultsChangedEvent = removeAllOthers && list.RemoveAll(item => item.Kind != fault.Kind || item.LocalizedMessage != fault.LocalizedMessage) > 0;

			if (!list.Any(item => item.Kind == fault.Kind && item.LocalizedMessage == fault.LocalizedMessage))
			{
				raiseFaultsChangedEvent = true;
				list.Add(fault);
			}

			// Listeners are told only when the list actually changed, so repeating a known fault
			// stays silent.
			if (raiseFaultsChangedEvent)
			{
				RaiseFaultsChanged(key);
			}
		}

		/// <summary>
		/// Removes all faults.
		/// </summary>
		public void RemoveAllFaults()
		{
			// Keys are copied first because RemoveFault changes the dictionary during the loop.
			foreach (var key in faults.Keys.ToArray())
			{
				RemoveFault(key);
			}
		}

		private void RaiseFaultsChanged(string key)
		{
			if (FaultsChanged != null)
			{
				// Listeners are called later on the dispatcher, so the store may have changed
				// again by the time they run.
				Dispatcher.BeginInvoke(() => { var handler = FaultsChanged; if (handler != null) handler(this, new NotifyServiceFaultEventArgs(key)); });
			}
		}
	}
}
