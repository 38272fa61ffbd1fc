/*
 * Draws a rectangle of any size from a 3x3 sheet of equal tiles (corners, edges, centre). It
 * repeats the middle tiles and shifts the cuts for the last row and column. The constructors
 * compute the tile counts and the last-tile remainder, then SetTexUV cuts 13 pieces into a new
 * Tex2D appended to Tex. Each further SetTexUV call adds another look, and CurVertNum chooses
 * which Tex entry Draw uses.
 */
using JaldaFen;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace JaldaFen_SECOND
{
	public class DsTileTex : IDisposable
	{
		List<Tex2D> Tex;
		public int UseGlobalTexNum = -1;
		public int NumTile_X;
		public int NumTile_Y;
		public int TileWidth;
		public int TileHeight;
		public int Tu_StartPosi;
		public int Tv_StartPosi;
		public int RoundSize;
		public int LastTileShift_X;
		public int LastTileShift_Y;
		public int CurVertNum;
		public float Alpha;
		public Color CurColor = Color.White;
		bool IsColorChange;

		public DsTileTex(int g_texnum, int width, int height, int tu, int tv, int parts_width, int parts_height, int round)
		{
			CurColor = Color.White;
			IsColorChange = false;
			Alpha = 255f;
			CurVertNum = 0;
			UseGlobalTexNum = g_texnum;
			TileWidth = parts_width;
			TileHeight = parts_height;
			Tu_StartPosi = tu;
			Tv_StartPosi = tv;
			RoundSize = round;
			// Example: width 100 with parts_width 32 gives 3 whole tiles and a remainder of 4, so
			// NumTile_X becomes 4 and LastTileShift_X 4; width 96 gives 3 tiles and
			// LastTileShift_X 32.
			NumTile_X = width / parts_width;
			NumTile_Y = height / parts_height;
			LastTileShift_X = width % parts_width;
			if (LastTileShift_X != 0)
			{
				NumTile_X++;
			}
			else
			{
				LastTileShift_X = parts_width;	//Width % parts_widthが０場合、後の計算の為、後のサイズを修正、
			}
			LastTileShift_Y = height % parts_height;
			if (LastTileShift_Y != 0)
			{
				NumTile_Y++;
			}
			else
			{
				LastTileShift_Y = parts_height;	//Height % parts_heightが０場合、後の計算の為、後のサイズを修正、
			}
			Tex = new List<Tex2D>();
			SetTexUV(Tu_StartPosi, Tv_StartPosi);
		}

		/// <summary>
		/// Copies the cut parameters of sameparam_data but recomputes the counts for the new size;
		/// only the first UV start is reused, so the result has one Tex entry.
		/// </summary>
		public DsTileTex(int width, int height, DsTileTex sameparam_data)
		{
			CurColor = Color.White;
			IsColorChange = false;
			Alpha = 255f;
			CurVertNum = 0;
			UseGlobalTexNum = sameparam_data.UseGlobalTexNum;
			TileWidth = sameparam_data.TileWidth;
			TileHeight = sameparam_data.TileHeight;
			Tu_StartPosi = sameparam_data.Tu_StartPosi;
			Tv_StartPosi = sameparam_data.Tv_StartPosi;
			RoundSize = sameparam_data.RoundSize;
			NumTile_X = width / TileWidth;
			NumTile_Y = height / TileHeight;
			LastTileShift_X = width % TileWidth;
			if (LastTileShift_X != 0)
			{
				NumTile_X++;
			}
			else
			{
				LastTileShift_X = TileWidth;	//Width % parts_widthが０場合、後の計算の為、後のサイズを修正、
			}
			LastTileShift_Y = height % TileHeight;
			if (LastTileShift_Y != 0)
			{
				NumTile_Y++;
			}
			else
			{
				LastTileShift_Y = TileHeight;	//Height % parts_heightが０場合、後の計算の為、後のサイズを修正、
			}
			Tex = new List<Tex2D>();
			SetTexUV(Tu_StartPosi, Tv_StartPosi);
		}

		/// <summary>
		/// Names read P{row}_{column} of the sheet. The E values are middle-row or middle-column
		/// cuts moved by the last-tile shift, and Draw uses them just before the last row or
		/// column.
		/// </summary>
		enum TILE_POSI
		{
			P0_0,
			P0_1,
			P0_2,
			P1_0,
			P1_1,
			P1_2,
			P2_0,
			P2_1,
			P2_2,
			P0_1E,  //0-1.2間の画像
			P1_0E,  //1-0.2間の画像
			P1_2E,  //1-1.2間の画像
			P2_1E,  //2-1.2間の画像
		}
		public void SetTexUV(int tu, int tv)
		{
			// The count 9 + 4 matches the nine grid cuts plus the four E cuts set below.
			Tex.Add(new Tex2D(UseGlobalTexNum, 9 + 4, 0, 0, TileWidth, TileHeight));
			int lastshift_x = 0;           //ラストのシフト量
			int lastshift_y = 0;           //ラストのシフト量
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					int tu2 = tu + TileWidth * i;
					int tv2 = tv + TileHeight * j;
					// Example: with TileWidth 32, LastTileShift_X 4 and tu 0, column 2 starts at
					// 64 + 28 = 92; with RoundSize 8, 4 <= 8, so lastshift_x becomes 28 for the E
					// cuts.
					if (i == 2)
					{
						tu2 += TileWidth - LastTileShift_X;	//X方向のラストのずらし量
						if (LastTileShift_X <= RoundSize)		//ターゲットの画像はRoUndをタッチしない時に、ラストのブロックはFillする
						{
							lastshift_x = TileWidth - LastTileShift_X;	//最後の画像のサイド切り
						}
					}
					if (j == 2)
					{
						tv2 += TileHeight - LastTileShift_Y;	//Y方向のラストのずらし量
						if (LastTileShift_Y <= RoundSize)		//ターゲットの画像はRoUndをタッチしない時に、ラストのブロックはFillする
						{
							lastshift_y = TileHeight - LastTileShift_Y;	//最後の画像のサイド切り
						}
					}
					// Cuts 0 to 8 are stored column by column: index i + j*3 with i as the sheet
					// column and j as the sheet row, in the vertex set this call added.
					Tex[Tex.Count - 1].SetTexUV(i + j * 3, tu2, tv2, TileWidth, TileHeight);
				}
			}
			// The E cuts use a shift of 0 when the remainder is larger than RoundSize.
			Tex[Tex.Count - 1].SetTexUV((int)TILE_POSI.P0_1E, tu, tv + TileHeight + lastshift_y, TileWidth, TileHeight);
			Tex[Tex.Count - 1].SetTexUV((int)TILE_POSI.P1_0E, tu + TileWidth + lastshift_x, tv, TileWidth, TileHeight);
			Tex[Tex.Count - 1].SetTexUV((int)TILE_POSI.P1_2E, tu + TileWidth + lastshift_x, tv + TileHeight * 3 - LastTileShift_Y, TileWidth, TileHeight);
			Tex[Tex.Count - 1].SetTexUV((int)TILE_POSI.P2_1E, tu + TileWidth * 3 - LastTileShift_X, tv + TileHeight + lastshift_y, TileWidth, TileHeight);
		}

		/// <summary>
		/// This value indexes the Tex list, not a cut: 0 is the look from the first SetTexUV call
		/// and 1 the look from the second.
		/// </summary>
		public void ChangeVertNum(int vertnum)
		{
			CurVertNum = vertnum;

		}

		public void SetAlpha(float alpha)
		{
			Alpha = alpha;
		}
		public void SetColor(Color col)
		{
			CurColor = col;
			IsColorChange = true;
		}
		/// <summary>
		/// Keeps CurColor's existing alpha byte; values outside 0..255 wrap when cast to byte.
		/// </summary>
		public void SetColor(int r, int g, int b)
		{
			CurColor.R = (byte)r;
			CurColor.G = (byte)g;
			CurColor.B = (byte)b;
			IsColorChange = true;
		}
		public void Draw(int x, int y)
		{
			// The flag is cleared after one use, so a colour is sent once per SetColor, and only
			// to the entry that is current at that Draw.
			if (IsColorChange)
			{
				Tex[CurVertNum].SetTexColor(CurColor);
			}
			IsColorChange = false;
			for (int i = 0; i < NumTile_X; i++)
			{
				for (int j = 0; j < NumTile_Y; j++)
				{
					// Columns are tested in the order first, last, second-to-last, middle. Within
					// each column the first and last rows are tested before the second-to-last, so
					// with one row only the top cut is used and with two rows no E cut appears.
					if (i == 0)
					{
						if (j == 0)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P0_0);
						}
						else if (j == NumTile_Y - 1)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P2_0);
						}
						else if (j == NumTile_Y - 2)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P0_1E);
						}
						else
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_0);
						}
					}
					else if (i == NumTile_X - 1)
					{
						if (j == 0)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P0_2);
						}
						else if (j == NumTile_Y - 1)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P2_2);
						}
						else if (j == NumTile_Y - 2)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P2_1E);
						}
						else
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_2);
						}
					}
					else if (i == NumTile_X - 2)
					{
						if (j == 0)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_0E);
						}
						else if (j == NumTile_Y - 1)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_2E);
						}
						else
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_1);
						}
					}
					else
					{
						if (j == 0)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P0_1);
						}
						else if (j == NumTile_Y - 1)
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P2_1);
						}
						else
						{
							Tex[CurVertNum].ChangeUseVertexNum((int)TILE_POSI.P1_1);
						}
					}
					// Positions step by whole tiles; only the UV cuts differ for the last row and
					// column.
					Tex[CurVertNum].Draw(x + i * TileWidth, y + j * TileHeight, Alpha);
				}
			}
		}
		public void Draw(int x, int y, float alpha)
		{
			Alpha = alpha;
			Draw(x, y);
		}
		public void Draw(int x, int y, float alpha, Color col)
		{
			Alpha = alpha;
			CurColor = col;
			IsColorChange = true;
			Draw(x, y);
		}

		public void End()
		{
			DdFunc.End(Tex);
			Dispose();
		}
		public void Dispose()
		{
		}
	}
}
