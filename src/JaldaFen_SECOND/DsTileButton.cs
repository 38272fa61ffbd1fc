/*
 * Combines a DsTileTex with mouse hit-testing to draw a resizable button and report its state on
 * every call. GetButtonStatusAndDraw reads the cursor and left button from GV.P_Input, moves
 * PrevStatus through NORMAL, ON, DOWN and CLICK, chooses the look and then draws. The highlighted
 * look is either a second texture cut (first constructor) or a colour tint (second constructor).
 * SetPosition, or the three-argument overload, places the hit area and the drawing together.
 */
using JaldaFen;
using Microsoft.Xna.Framework;
using System;
using DdButton = JaldaFen.DdButton;

namespace JaldaFen_SECOND
{
	public class DsTileButton : IDisposable
	{
		DsTileTex BaseTex;
		Sound ClickSound;

		int PoX_Start;
		int PoY_Start;
		int WidthForClick;
		int HeightForClick;
		DdButton.ButtonStatus PrevStatus;

		int X;
		int Y;
		int Alpha;
		bool IsColorChangeForButton;
		Color NormalColor = Color.White;
		Color OnColor = Color.White;


		/// <summary>
		/// BaseTex entry 0 is cut from normal_tu/normal_tv. The extra SetTexUV call adds entry 1
		/// from on_tu/on_tv, and ChangeVertNum(1) selects it later.
		/// </summary>
		public DsTileButton(int g_texnum, int width, int height, int parts_width, int parts_height, int round, Sound sound, int normal_tu, int normal_tv, int on_tu, int on_tv)
		{
			IsColorChangeForButton = false;
			BaseTex = new DsTileTex(g_texnum, width, height, normal_tu, normal_tv, parts_width, parts_height, round);
			BaseTex.SetTexUV(on_tu, on_tv);
			ClickSound = sound;
			PoX_Start = 0;
			PoY_Start = 0;
			WidthForClick = width;
			HeightForClick = height;
			PrevStatus = DdButton.ButtonStatus.NORMAL;
			X = 0;
			Y = 0;
		}
		
		/// <summary>
		/// Only the cut parameters of tex_ref are shared, so BaseTex holds a single entry and
		/// highlighting is done by tinting.
		/// </summary>
		public DsTileButton(DsTileTex tex_ref, int width, int height, Color normal_color, Color on_color, Sound sound)
		{
			IsColorChangeForButton = true;
			NormalColor=normal_color;
			OnColor=on_color;
			BaseTex=new DsTileTex(width, height, tex_ref);
			ClickSound = sound;
			PoX_Start = 0;
			PoY_Start = 0;
			WidthForClick = width;
			HeightForClick = height;
			PrevStatus = DdButton.ButtonStatus.NORMAL;
			X = 0;
			Y = 0;
		}

		public DdButton.ButtonStatus GetButtonStatusAndDraw()
		{
			Point p1 = GV.P_Input.GetCurPoint();

			// The hit test includes both edges, so a width of 100 accepts 101 pixel columns.
			bool is_click = false;
			//ボタン上にカーソルがある
			if (p1.X >= PoX_Start && PoX_Start + WidthForClick >= p1.X
				&& p1.Y >= PoY_Start && PoY_Start + HeightForClick >= p1.Y)
			{
				if (GV.G_Main.IsActive == false)
				{
					PrevStatus = DdButton.ButtonStatus.NORMAL; //非アクティブ状態では、ボタンをクリックしないようにします
				}
				else
				{
					// A CLICK reported on the previous call is turned back into NORMAL here, but
					// is_click keeps that one frame drawn highlighted.
					if (PrevStatus == DdButton.ButtonStatus.CLICK)
					{
						PrevStatus = DdButton.ButtonStatus.NORMAL;
						is_click = true;
					}
					else
					{
						//ボタンの左クリックを検知
						switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
						{
							// Holding the button gives DOWN, the LEFT state gives CLICK for
							// exactly one call, and hovering with no press gives ON.
							case BUTTONSTATUS.ON:
								PrevStatus = DdButton.ButtonStatus.DOWN;
								break;
							case BUTTONSTATUS.LEFT:
								PrevStatus = DdButton.ButtonStatus.CLICK;
								break;
							default:
								PrevStatus = DdButton.ButtonStatus.ON;
								break;
						}
					}
				}
			}
			else
			{
				PrevStatus = DdButton.ButtonStatus.NORMAL;
			}
			//色
			if (IsColorChangeForButton == false)
			{
				switch (PrevStatus)
				{
					case DdButton.ButtonStatus.ON:
						BaseTex.ChangeVertNum(1);
						break;
					case DdButton.ButtonStatus.DOWN:
						BaseTex.ChangeVertNum(1);
						break;
					case DdButton.ButtonStatus.CLICK:
						BaseTex.ChangeVertNum(1);
						break;
					case DdButton.ButtonStatus.NORMAL:
						if (is_click)
						{
							BaseTex.ChangeVertNum(1);
						}
						else
						{
							BaseTex.ChangeVertNum(0);
						}
						break;
					default:
						BaseTex.ChangeVertNum(0);
						break;
				}
			}
			else
			{
				switch (PrevStatus)
				{
					case DdButton.ButtonStatus.ON:
						BaseTex.SetColor(OnColor);
						break;
					case DdButton.ButtonStatus.DOWN:
						BaseTex.SetColor(OnColor);
						break;
					case DdButton.ButtonStatus.CLICK:
						BaseTex.SetColor(OnColor);
						break;
					case DdButton.ButtonStatus.NORMAL:
						if (is_click)
						{
							BaseTex.SetColor(OnColor);
						}
						else
						{
							BaseTex.SetColor(NormalColor);
						}
						break;
					default:
						BaseTex.SetColor(NormalColor);
						break;
				}
			}
			// Alpha is set only by the three-argument overload; the parameterless call reuses the
			// last value, which is 0 before any such call.
			BaseTex.Draw(X, Y, Alpha);
			return PrevStatus;
		}

		public DdButton.ButtonStatus GetButtonStatusAndDraw(int x, int y, int alpha)
		{
			SetPosition(x, y);
			Alpha = alpha;
			return GetButtonStatusAndDraw();
		}
		public void SetPosition(int x, int y)
		{
			X = x;
			Y = y;
			PoX_Start = x;
			PoY_Start = y;
		}
		public void End()
		{
			DsFunc.End(BaseTex);
			Dispose();
		}
		public void Dispose()
		{
		}
	}
}
