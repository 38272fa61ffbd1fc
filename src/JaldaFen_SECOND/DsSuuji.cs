/*
 * Draws an integer as a row of digit images from one texture. Each digit 0 to 9 selects the vertex
 * set with the same number and then advances by that digit's width. A locate of 1 centres the
 * number on x, 2 right-aligns it, and any other value left-aligns it.
 */
using JaldaFen;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace JaldaFen_SECOND
{
	public class DsSuuji : IDisposable
	{
		Tex2D SuujiTex;
		int[] Haba;
		public DsSuuji(Tex2D suuji_tex, int haba)
		{
			SuujiTex = suuji_tex;
			Haba=new int[10];
			for (int i=0;i<10;i++)
			{
				Haba[i]=haba;
			}
				
		}

		public void Draw(int x, int y, int num, int alpha, int locate)
		{
			List<int> Suuji=new List<int>();
			{
				string str = num.ToString();
				for(int i=0;i<str.Length;i++)
				{
					Suuji.Add(int.Parse(str[i].ToString()));
				}
			}
			int width;
			{
				width=0;
				for(int i=0;i<Suuji.Count;i++)
				{
					width+=Haba[i];
				}
			}
			int draw_x;
			{
				draw_x=x;
				switch(locate)
				{
					case 1:
					{
						draw_x-=width/2;
						break;
					}
					case 2:
					{
						draw_x-=width;
						break;
					}
				}
			}
			for(int i=0;i<Suuji.Count;i++)
			{
				SuujiTex.ChangeUseVertexNum(Suuji[i]);
				SuujiTex.Draw(draw_x,y,alpha);
				// Example: num 305 with haba 20 and locate 1 gives a width of 60, so drawing
				// starts at x-30 and steps 20 per digit.
				draw_x+=Haba[Suuji[i]];
			}
			Suuji.Clear();
		}

		public void End()
		{
			DdFunc.End(SuujiTex);
			Dispose();
		}
		public void Dispose()
		{
		}
	}
}
