/*
 * Parses one frame's animation keys from a DdSR stream into a KeyData. The stream holds a rotation
 * section, a scale section and a translation section, each made of a header line, a count and one
 * line per key. Rotations are stored as quaternions, while scales and translations are turned into
 * matrices up front so later code can combine them directly. The isbone flag changes the sign
 * handling of rotation Y and translation Z.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace JaldaFen
{
    public class Animation : IDisposable
    {
        //##################################################
        /** <summary>AnimationデータのフレームをCoファイルから読み込む</summary>
        //##################################################*/
        public void LoadFrameDataForAnimation(DdSR sr, bool isbone)
        {
			this.IsBone = isbone;
			this.Key = new KeyData();
			new KeyData();
			// Each section starts with one discarded read before its header line. A wrong header
			// only shows a message, and the count is read anyway.
			sr.ReadString(1);
			string[] words = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (words[0] != "RotaKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:RotaKeyの宣言が見つかりません");
			}
			int keynum = sr.ReadInt(1);
			// Each section sizes its own array from its own count, so the three key counts need
			// not match; a count of zero leaves an empty array.
			this.Key.rotaKey = new Quaternion[keynum];
			for (int i = 0; i < keynum; i++)
			{
				words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				// Words map as Z, W, X, Y. For a bone, Y is negated; for other frames a second
				// negation restores the file's sign. Example: the line '1 2 3 4' gives Z=1, W=2,
				// X=3, and Y=-4 for a bone or Y=4 otherwise.
				this.Key.rotaKey[i].W = float.Parse(words[1], CultureInfo.InvariantCulture);
				this.Key.rotaKey[i].X = float.Parse(words[2], CultureInfo.InvariantCulture);
				this.Key.rotaKey[i].Y = -float.Parse(words[3], CultureInfo.InvariantCulture);
				if (!this.IsBone)
				{
					this.Key.rotaKey[i].Y = -this.Key.rotaKey[i].Y;
				}
				this.Key.rotaKey[i].Z = float.Parse(words[0], CultureInfo.InvariantCulture);
			}
			sr.ReadString(1);
			words = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (words[0] != "ScaleKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:ScaleKeyの宣言が見つかりません");
			}
			keynum = sr.ReadInt(1);
			Vector3[] scales = new Vector3[keynum];
			for (int i = 0; i < keynum; i++)
			{
				words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				scales[i].X = float.Parse(words[0], CultureInfo.InvariantCulture);
				scales[i].Y = float.Parse(words[1], CultureInfo.InvariantCulture);
				scales[i].Z = float.Parse(words[2], CultureInfo.InvariantCulture);
			}
			this.Key.scaleKey = new Matrix[keynum];
			for (int i = 0; i < keynum; i++)
			{
				// Scale keys are converted once into scale matrices, and the intermediate vectors
				// are dropped.
				this.Key.scaleKey[i] = Matrix.CreateScale(scales[i]);
			}
			sr.ReadString(1);
			words = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (words[0] != "TransKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:TransKeyの宣言が見つかりません");
			}
			keynum = sr.ReadInt(1);
			Vector3[] positions = new Vector3[keynum];
			for (int i = 0; i < keynum; i++)
			{
				words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				positions[i].X = float.Parse(words[0], CultureInfo.InvariantCulture);
				positions[i].Y = float.Parse(words[1], CultureInfo.InvariantCulture);
				positions[i].Z = float.Parse(words[2], CultureInfo.InvariantCulture);
				// Translation Z is negated only for non-bone frames, the opposite of the rotation
				// Y rule. '1 2 3' becomes (1,2,-3) for a plain frame and stays (1,2,3) for a bone.
				if (!this.IsBone)
				{
					positions[i].Z = -positions[i].Z;
				}
			}
			this.Key.posiKey = new Matrix[keynum];
			for (int i = 0; i < keynum; i++)
			{
				this.Key.posiKey[i] = Matrix.CreateTranslation(positions[i]);
			}
			sr.ReadString(2);
        }

        public void End()
		{
			// Key is created only by LoadFrameDataForAnimation, so End throws
			// NullReferenceException if the load never ran.
			this.Key.End();
		}

		//##################################################
		/** <summary>GC</summary>
		//##################################################*/
		public void Dispose()
		{
		}

		public FrameType frameType;

		public KeyData Key;

		public bool IsBone;
    }
}
