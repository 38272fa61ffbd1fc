/*
 * Loads a map picture that is split into a grid of PNG tiles, draws it shifted by an offset, and
 * turns cursor movement into a scroll offset. Init fills TexList column by column and leaves null
 * wherever a tile file is absent; Draw and End both skip those nulls. MapMoveCalc updates the
 * caller's offset through ref parameters. It clamps that offset only after SetCursolMoveLimit has
 * been called.
 */
using JaldaFen;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.IO;

namespace JaldaFen_SECOND
{
	public class DsMap : IDisposable
	{
		public List<List<Tex2D>> TexList;
		public string Path = "";
		public Point MoveLimit_Min = Point.Zero;
		public Point MoveLimit_Max = Point.Zero;
		bool IsSetMoveLimit;
		
		public DsMap(string folder_win, string namerule_before_x, string namerule_before_y, int texsize, int texnum_x, int texnum_y)
		{
			Init(folder_win, namerule_before_x, namerule_before_y, texsize, texnum_x, texnum_y);
		}
		public DsMap(string folder_win, string folder_android, string namerule_before_x, string namerule_before_y, int texsize, int texnum_x, int texnum_y)
		{
			Init(folder_win, namerule_before_x, namerule_before_y, texsize, texnum_x, texnum_y);
		}

		void Init(string folder, string namerule_before_x, string namerule_before_y, int texsize, int texnum_x, int texnum_y)
		{
			Path = folder;

			TexList = new List<List<Tex2D>>();

			for (int x = 0; x < texnum_x; x++)
			{
				TexList.Add(new List<Tex2D>());

				for (int y = 0; y < texnum_y; y++)
				{
					string Locate_Fullpath = "";

					// For folder "map", prefixes "x" and "_y", x=2 and y=3, the path is
					// "map/x2_y3.png".
					Locate_Fullpath = Path + "/" + namerule_before_x + x.ToString() + namerule_before_y + y.ToString() + ".png";
					if (File.Exists(Locate_Fullpath) == true)
					{
						TexList[x].Add(new Tex2D(1, Locate_Fullpath, texsize, texsize, 0, 0, texsize, texsize));
						TexList[x][y].SetTexUV(0, 0, 0, texsize, texsize);
					}
					else
					{
						// Adding null keeps TexList[x][y] matched to its grid position even when a
						// file is missing.
						TexList[x].Add(null);
					}
				}
			}
		}

		public void SetCursolMoveLimit(int min_x, int min_y, int max_x, int max_y)
		{
			IsSetMoveLimit=true;
			MoveLimit_Min.X=min_x;
			MoveLimit_Min.Y=min_y;
			MoveLimit_Max.X=max_x;
			MoveLimit_Max.Y=max_y;
		}

		public void Draw(int hosei_x, int hosei_y)
		{
			for (int x = 0; x < TexList.Count; x++)
			{
				for (int y = 0; y < TexList[x].Count; y++)
				{
					if (TexList[x][y] != null)
					{
						// Tiles are laid out at a fixed 512-pixel pitch, and hosei_x and hosei_y
						// shift the whole map.
						TexList[x][y].Draw(512 * x + hosei_x, 512 * y + hosei_y);
					}
				}
			}
		}

		public void MapMoveCalc(ref int x, ref int y, bool ismoveok)
		{
			if (ismoveok == false)
			{
				return;
			}
			Point Before = GV.P_Input.GetBeforeCurPoint();
			Point move = GV.P_Input.GetCurPoint() - Before;
			int x2 = x + move.X;
			int y2 = y + move.Y;
			// The limits are applied negated. With Min (0,0) and Max (1000,500), x stays within
			// -1000..0, so x=-10 plus a move of 30 gives 20, which is clamped to 0.
			if(IsSetMoveLimit)
			{
				if (x2 > -MoveLimit_Min.X)
				{
					x = -MoveLimit_Min.X;
				}
				else if (x2 < -MoveLimit_Max.X)
				{
					x = -MoveLimit_Max.X;
				}
				else
				{
					x = x2;
				}
				if(y2 > -MoveLimit_Min.Y)
				{
					y = -MoveLimit_Min.Y;
				}
				else if(y2 < -MoveLimit_Max.Y)
				{
					y = -MoveLimit_Max.Y;
				}
				else
				{
					y = y2;
				}
			}
			else
			{
				x = x2;
				y = y2;
			}
		}

		public void Dispose()
		{
		}
		/// <summary>
		/// After End, TexList is empty, so a later Draw or End does nothing.
		/// </summary>
		public void End()
		{
			for (int i = 0; i < TexList.Count; i++)
			{
				for (int j = 0; j < TexList[i].Count; j++)
				{
					if (TexList[i][j] != null)
					{
						DdFunc.End(TexList[i][j]);
					}
				}
				TexList[i].Clear();
			}
			TexList.Clear();
			Dispose();
		}
	}
}
