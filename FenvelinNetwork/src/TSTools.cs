/*
 * Walks any object through its non-generic IEnumerable interface, found by reflection, and calls
 * an action on each element cast to T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenvelin.Network {
	public class TSTools
	{
		public TSTools ()
		{
				
		}
			
		/// <summary>
		/// A null enumerable does nothing, and an object with no non-generic IEnumerable makes
		/// First throw InvalidOperationException. An element of the wrong type throws
		/// InvalidCastException after earlier elements were already handled. In every case the
		/// enumerator is disposed in finally.
		/// </summary>
		public static void ForEach<T>(object enumerable, Action<T> action)
		{
			if (enumerable == null) 
			{
				return;
			}
		
			var enumerableType = enumerable
				.GetType()
					.GetInterfaces()
					.First(type =>
					       !type.IsGenericType &&
					       type == typeof(System.Collections.IEnumerable));
		
			if (enumerableType == null) 
			{
				throw new ArgumentException("Type is not IEnumerable, cannot iterate.", "enumerable");
			}
		
			var getEnumerator = enumerableType.GetMethod("GetEnumerator");
			if (getEnumerator == null) 
			{
				throw new InvalidOperationException("Found IEnumerable interface but cannot get value of 'GetEnumerator' method"); 
			}
			System.Collections.IEnumerator enumerator = null;
			try
			{
				enumerator = (System.Collections.IEnumerator)getEnumerator.Invoke(enumerable, null);
				if(enumerator is System.Collections.IEnumerator)
				{
					while (enumerator.MoveNext()) 
					{
						action((T)enumerator.Current);
					}
				}
				else
				{
					Console.WriteLine(String.Format("{0} Returns {1}", enumerable.ToString(), enumerator.GetType().Name));
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
