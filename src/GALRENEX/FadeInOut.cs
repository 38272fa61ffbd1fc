/*
 * Draws a full-screen white or black overlay at a given alpha, either at once through DrawDirect
 * or as a one-frame request through DrawCall that the task's Main_0 draws on its next run.
 */
using JaldaFen;

namespace GALRENEX
{
	//画面遷移時のフェードイン、アウトを管理するクラス
	public class FadeInout : Task
	{
		Tex2D WhiteTex;
		Tex2D BlackTex;

		public enum COLOR
		{
			NO,
			WHITE,
			BLACK,
		}

		COLOR ColorOrder = COLOR.WHITE;
		float Alpha;
		public FadeInout()
		{
			WhiteTex = new Tex2D(10, 1, 0, 0, 2048, 2048);
			WhiteTex.SetTexUV(0, 1922, 0, 16, 16);
			BlackTex = new Tex2D(2, 1, 0, 0, 2048, 2048);
			BlackTex.SetTexUV(0, 1301,50, 16, 16);

			MainFunc = new taskMainFunc[1];
			MainFunc[0] = Main_0;
		}

		public void Main_0()
		{
			switch( ColorOrder)
			{
				case COLOR.WHITE:
					WhiteTex.Draw(Alpha);
					break;
				case COLOR.BLACK:
					BlackTex.Draw(Alpha);
					break;
			}
			// The request is cleared after drawing, so a caller must call DrawCall every frame to
			// keep the overlay visible.
			ColorOrder = COLOR.NO;
		}

		public void DrawDirect(COLOR color,float alpha)
		{
			switch( color)
			{
				case COLOR.WHITE:
					WhiteTex.Draw(alpha);
					break;
				case COLOR.BLACK:
					BlackTex.Draw(alpha);
					break;
			}
		}


		public void DrawCall(COLOR color,float alpha)
		{
			ColorOrder = color;
			Alpha = alpha;
		}

		public override void End()
		{
			DdFunc.End(BlackTex);
			DdFunc.End(WhiteTex);
		}
	}
}
