using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fenvelin.Network
{
	/// <summary>
	/// Turns received messages into actions: the action id gives the class name, the class is
	/// looked up in Fenvelin.Network.SysAction or Fenvelin.Network.&lt;GAMENAME&gt; among the loaded
	/// assemblies, and a new instance parses the message and runs.
	/// </summary>
	public class MessageHandler
	{
		private ActionTable m_ActionTable;

		private MessageHandler(ActionTable table)
		{
			m_ActionTable = table;
		}

		/// <summary>
		/// Uses the current action table, or the action XML when none was built.
		/// </summary>
		public static MessageHandler Create()
		{
			return new MessageHandler(ActionTable.getInstance());
		}

		/// <summary>
		/// The map becomes the action table of every message built from now on.
		/// </summary>
		public static MessageHandler Create(Dictionary<string, ushort> d)
		{
			return new MessageHandler(new ActionTable(d));
		}

		public string GetMessageClassName(ushort action)
		{
			return m_ActionTable.getActionName(action);
		}

		/// <summary>
		/// The keep-alive is only read off the wire. Failures are logged per message.
		/// </summary>
		public void ProcessMessage(TSMessage msg, TSClient client)
		{
			string name = GetMessageClassName(msg.GetAction());
			if (name == null)
			{
				TSDebug.err("Unknown action id:" + msg.GetAction());
				return;
			}
			if (name == typeof(ActionMessage).Name)
			{
				return;
			}
			Type type = FindAction(name);
			if (type == null)
			{
				TSDebug.err("No action class:" + name);
				return;
			}
			try
			{
				TSActionBase action = (TSActionBase)Activator.CreateInstance(type);
				action.parse(msg);
				action.run(client);
			}
			catch (Exception e)
			{
				Exception inner = e.InnerException != null ? e.InnerException : e;
				TSDebug.err("Action " + name + " failed:" + inner.Message);
				TSDebug.err(inner.StackTrace);
			}
		}

		private static Type FindAction(string name)
		{
			string[] names = { typeof(SysAction.CSend_GetRemoteXml).Namespace + "." + name, "Fenvelin.Network." + TSConfig.GAMENAME + "." + name };
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (string fullName in names)
				{
					Type type = assembly.GetType(fullName);
					if (type != null && type.IsSubclassOf(typeof(TSActionBase)))
					{
						return type;
					}
				}
			}
			return null;
		}
	}
}
