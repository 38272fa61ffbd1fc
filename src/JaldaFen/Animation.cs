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
			sr.ReadString(1);
			string[] array = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (array[0] != "RotaKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:RotaKeyの宣言が見つかりません");
			}
			int num = sr.ReadInt(1);
			this.Key.rotaKey = new Quaternion[num];
			for (int i = 0; i < num; i++)
			{
				array = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				// Rotation lines are stored as Z W X Y. Y is negated for bones, and the two
				// negations cancel for non-bone frames.
				this.Key.rotaKey[i].W = float.Parse(array[1], CultureInfo.InvariantCulture);
				this.Key.rotaKey[i].X = float.Parse(array[2], CultureInfo.InvariantCulture);
				this.Key.rotaKey[i].Y = -float.Parse(array[3], CultureInfo.InvariantCulture);
				if (!this.IsBone)
				{
					this.Key.rotaKey[i].Y = -this.Key.rotaKey[i].Y;
				}
				this.Key.rotaKey[i].Z = float.Parse(array[0], CultureInfo.InvariantCulture);
			}
			sr.ReadString(1);
			array = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (array[0] != "ScaleKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:ScaleKeyの宣言が見つかりません");
			}
			num = sr.ReadInt(1);
			Vector3[] array2 = new Vector3[num];
			for (int i = 0; i < num; i++)
			{
				array = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				array2[i].X = float.Parse(array[0], CultureInfo.InvariantCulture);
				array2[i].Y = float.Parse(array[1], CultureInfo.InvariantCulture);
				array2[i].Z = float.Parse(array[2], CultureInfo.InvariantCulture);
			}
			// Scale and translation keys are turned into matrices once, at load time.
			this.Key.scaleKey = new Matrix[num];
			for (int i = 0; i < num; i++)
			{
				this.Key.scaleKey[i] = Matrix.CreateScale(array2[i]);
			}
			sr.ReadString(1);
			array = sr.ReadString(1).Split(new char[]
				{
					' '
				});
			if (array[0] != "TransKey")
			{
				MsgBox.Show("LoadFrameDataForAnimation:TransKeyの宣言が見つかりません");
			}
			num = sr.ReadInt(1);
			Vector3[] array3 = new Vector3[num];
			for (int i = 0; i < num; i++)
			{
				array = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				array3[i].X = float.Parse(array[0], CultureInfo.InvariantCulture);
				array3[i].Y = float.Parse(array[1], CultureInfo.InvariantCulture);
				array3[i].Z = float.Parse(array[2], CultureInfo.InvariantCulture);
				// Non-bone frames negate translation Z, matching the mesh Z flip.
				if (!this.IsBone)
				{
					array3[i].Z = -array3[i].Z;
				}
			}
			this.Key.posiKey = new Matrix[num];
			for (int i = 0; i < num; i++)
			{
				this.Key.posiKey[i] = Matrix.CreateTranslation(array3[i]);
			}
			// Consumes two tokens to close the animation block.
			sr.ReadString(2);
        }

        public void End()
		{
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
