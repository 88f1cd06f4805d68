/*
 * Binary counterpart of IMultiIOFilter: the same string FilterPattern, but a byte Buffer instead
 * of Document, and GetValue returns bytes.
 */
using System;
using Sydefen.Utils;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public interface IMultiIOFilterBinary
	{
		string FilterPattern
		{
			get;
			set;
		}
		byte[] Buffer
		{
			get;
			set;
		}

		byte[] GetValue();
	}
}
