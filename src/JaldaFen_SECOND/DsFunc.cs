/*
 * Gives each disposable type in this library one End entry point that accepts null. A null
 * argument returns at once. Collection overloads call End on each non-null element in index order
 * and skip null slots. Array overloads leave the array and its element references in place, while
 * List overloads also Clear the list afterwards, so the caller's list ends up empty but still
 * usable. Callers such as DsTileButton.End go through these overloads, so they need no null checks
 * of their own.
 */
using JaldaFen;
using System.Collections.Generic;

namespace JaldaFen_SECOND
{
	public static class DsFunc
	{
		/// <summary>
		/// There is one single-object overload per type, so the call is resolved at compile time
		/// without a shared interface; each one only guards against null and then forwards to the
		/// object's own End.
		/// </summary>
		public static void End(DsSuuji suuji)
		{
			if(suuji==null) return;
			suuji.End();
		}
		public static void End(DsSuuji[] suuji)
		{
			if(suuji==null) return;
			// Elements are ended but not replaced with null, so a second call on the same array
			// calls End on each element again.
			for(int i=0;i<suuji.Length;i++)
			{
				if(suuji[i]!=null)
				{
					suuji[i].End();
				}
			}
		}
		public static void End(List<DsSuuji> suuji)
		{
			if(suuji==null) return;
			for(int i=0;i<suuji.Count;i++)
			{
				if(suuji[i]!=null)
				{
					suuji[i].End();
				}
			}
		}
		public static void End(DsMap map)
		{
			if(map==null) return;
			map.End();
		}
		public static void End(DsMultiTex multitex)
		{
			if(multitex==null) return;
			multitex.End();
		}
		public static void End(DsMultiTex[] multitex)
		{
			if(multitex==null) return;
			for(int i=0;i<multitex.Length;i++)
			{
				if(multitex[i]!=null)
				{
					multitex[i].End();
				}
			}
			multitex=null;
		}
		public static void End(DsMultiTex[,] multitex)
		{
			if(multitex==null) return;
			// Walks both dimensions with GetLength, so a 3x2 array has up to six elements ended,
			// row by row.
			for(int i=0;i<multitex.GetLength(0);i++)
			{
				for(int j=0;j<multitex.GetLength(1);j++)
				{
					if(multitex[i,j]!=null)
					{
						multitex[i,j].End();
					}
				}
			}
			multitex=null;
		}
		public static void End(DsMultiButton multibutton)
		{
			if(multibutton==null) return;
			multibutton.End();
		}
		public static void End(DsMultiButton[] multibutton)
		{
			if(multibutton==null) return;
			for(int i=0;i<multibutton.Length;i++)
			{
				if(multibutton[i]!=null)
				{
					multibutton[i].End();
				}
			}
			multibutton=null;
		}
		public static void End(List<DsMultiButton> multibutton)
		{
			if(multibutton==null) return;
			for(int i=0;i<multibutton.Count;i++)
			{
				if(multibutton[i]!=null)
				{
					multibutton[i].End();
				}
			}
			// The list is cleared after the loop rather than inside it, so the indices stay stable
			// while End runs on each element.
			multibutton.Clear();
			multibutton=null;
		}
		public static void End(List<DsMultiTex> multitex)
		{
			if(multitex==null) return;
			for(int i=0;i<multitex.Count;i++)
			{
				if(multitex[i]!=null)
				{
					multitex[i].End();
				}
			}
			multitex.Clear();
			multitex=null;
		}
		public static void End(DsTileTex tex)
		{
			if(tex==null) return;
			tex.End();
		}
		public static void End(DsTileTex[] tex)
		{
			if(tex==null) return;
			for(int i=0;i<tex.Length;i++)
			{
				if(tex[i]!=null)
				{
					tex[i].End();
				}
			}
			tex = null;
		}
		public static void End(List<DsTileTex> tex)
		{
			if(tex==null) return;
			for(int i=0;i<tex.Count;i++)
			{
				if(tex[i]!=null)
				{
					tex[i].End();
				}
			}
			tex.Clear();
			tex=null;
		}
		/// <summary>
		/// Each inner list is cleared as soon as its elements are ended, and the outer list is
		/// cleared last; null inner lists are skipped.
		/// </summary>
		public static void End(List<List<DsTileTex>> tex)
		{
			if(tex==null) return;
			for(int i=0;i<tex.Count;i++)
			{
				if(tex[i]!=null)
				{
					for(int j=0;j<tex[i].Count;j++)
					{
						if(tex[i][j]!=null)
						{
							tex[i][j].End();
						}
					}
					tex[i].Clear();
				}
			}
			tex.Clear();
			tex=null;
		}
		public static void End(DsTileButton button)
		{
			if(button==null) return;
			button.End();
		}
		public static void End(DsTileButton[] button)
		{
			if(button==null) return;
			for(int i=0;i<button.Length;i++)
			{
				if(button[i]!=null)
				{
					button[i].End();
				}
			}
			button=null;
		}
		public static void End(List<DsTileButton> button)
		{
			if(button==null) return;
			for(int i=0;i<button.Count;i++)
			{
				if(button[i]!=null)
				{
					button[i].End();
				}
			}
			button.Clear();
			button=null;
		}
		public static void End(List<List<DsMultiTex>> multitex)
		{
			if(multitex==null) return;
			for(int i=0;i<multitex.Count;i++)
			{
				if(multitex[i]!=null)
				{
					for(int j=0;j<multitex[i].Count;j++)
					{
						if(multitex[i][j]!=null)
						{
							multitex[i][j].End();
						}
					}
				}
			}
			// Unlike the DsTileTex version, only the outer list is cleared here; the inner lists
			// keep their ended elements.
			multitex.Clear();
			multitex=null;
		}
		public static void End(IfTex2D tex)
		{
			if(tex==null) return;
			tex.End();
		}
		public static void End(IfTex2D[] tex)
		{
			if(tex==null) return;
			for(int i=0;i<tex.Length;i++)
			{
				if(tex[i]!=null)
				{
					tex[i].End();
				}
			}
			tex = null;
		}
		public static void End(List<IfTex2D> tex)
		{
			if(tex==null) return;
			for(int i=0;i<tex.Count;i++)
			{
				if(tex[i]!=null)
				{
					tex[i].End();
				}
			}
			tex.Clear();
			tex=null;
		}
		public static void End(IfButton button)
		{
			if(button==null) return;
			button.End();
		}
		public static void End(IfButton[] button)
		{
			if(button==null) return;
			for(int i=0;i<button.Length;i++)
			{
				if(button[i]!=null)
				{
					button[i].End();
				}
			}
			button=null;
		}
		public static void End(List<IfButton> button)
		{
			if(button==null) return;
			for(int i=0;i<button.Count;i++)
			{
				if(button[i]!=null)
				{
					button[i].End();
				}
			}
			button.Clear();
			button=null;
		}
		public static void End(DsEffectGra ef)
		{
			if(ef==null) return;
			ef.End();
		}
		/// <summary>
		/// Effect graphics follow the same pattern: each non-null entry is ended, then the list is
		/// emptied.
		/// </summary>
		public static void End(List<DsEffectGra> efset)
		{
			if(efset==null) return;
			for(int i=0;i<efset.Count;i++)
			{
				if(efset[i]!=null)
				{
					efset[i].End();
				}
			}
			efset.Clear();
			efset=null;
		}
	}
}
