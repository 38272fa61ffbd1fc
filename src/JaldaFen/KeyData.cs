/*
 * Holds the rotation, scale and translation keys that one Animation loads. End only calls the
 * empty Dispose, so it frees nothing itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace JaldaFen
{
	public class KeyData : IDisposable
    {
		public void End()
		{
			this.Dispose();
		}

		//##################################################
		/** <summary>GC</summary>
		//##################################################*/
		public void Dispose()
		{
		}
		
		public Quaternion[] rotaKey;

		public Matrix[] scaleKey;

		public Matrix[] posiKey;

		public int NumKey = 60;
    }
}
