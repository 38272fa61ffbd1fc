/*
 * Groups the Animation objects of one animation with a playback speed and ends them together.
 */
using System;
using Microsoft.Xna.Framework;

namespace JaldaFen
{
	// AnimDataはAnimationの配列だ。
    public class AnimationSet : IDisposable
    {
        public void Dispose()
        {
        }

        //##################################################
        /** <summary>終了処理</summary>
        //##################################################*/
        public void End()
		{
			// AnimData is set to null after ending, so a second End skips the loop; a null element
			// in the array would throw.
			if (this.AnimData != null)
			{
				for (int i = 0; i < this.AnimData.Length; i++)
				{
					this.AnimData[i].End();
				}
				this.AnimData = null;
			}
			this.Dispose();
		}

		/// <summary>
		/// Multiplies the effect time advance in ModelInstance.EffectAnimCalc; 1 leaves it
		/// unchanged.
		/// </summary>
		public float AnimSpeed = 1f;

		public Animation[] AnimData;
	}
}
