/*
 * Builds resizable interface panels and buttons from tiled textures. DsInterfaceBase keeps two
 * parallel lists of tile sets: a large one cut into 64-pixel cells and a small one cut into
 * 32-pixel cells. Each registered style adds one entry to both lists, so a style index means the
 * same in both. IfTex2D and IfButton ask it for the tile set that suits their size and wrap a
 * tinted DsTileTex or DsTileButton around it.
 */
using System;
using JaldaFen;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JaldaFen_SECOND
{
    public class DsInterfaceBase : IDisposable
    {
        List<List<DsTileTex>> BaseTileList;
        public DsInterfaceBase(int globaltexnum)
        {
            BaseTileList = new List<List<DsTileTex>>();
            BaseTileList.Add(new List<DsTileTex>());
            BaseTileList.Add(new List<DsTileTex>());

            // Registers style 0 and style 1 from different regions of the same global texture.
            // SetInterface appends further styles after these two.
            SetInterface(globaltexnum, 0, 0, 256, 0, 5);        //通常
            SetInterface(globaltexnum, 384, 0, 640, 0, 1);      //横だがけ
        }

        public void SetInterface(int g_texnum, int l_x, int l_y, int s_x, int s_y, int round)
        {
            BaseTileList[0].Add(new DsTileTex(g_texnum, 192, 192, l_x, l_y, 64, 64, round));
            BaseTileList[1].Add(new DsTileTex(g_texnum, 96, 96, s_x, s_y, 32, 32, round));
        }
        
        public DsTileTex GetTileData(int style, int width, int height)
        {
            // The large tiles need both sides at least 128. For example, 200 by 100 takes the
            // small set and 128 by 128 takes the large one.
            if (width >= 128 && height >= 128)
                return BaseTileList[0][style];
            else
                return BaseTileList[1][style];
        }
        public void End()
        {
            DsFunc.End(BaseTileList);
            Dispose();
        }

        public void Dispose()
        {
        }
    }
    public class IfTex2D : IDisposable
    {
        DsInterfaceBase Interface_Ref;
        DsTileTex Tex;
        int StyleNum = -1;
        Microsoft.Xna.Framework.Color Col = Microsoft.Xna.Framework.Color.White;
        /// <summary>
        /// r, g and b are cast to byte, and alpha stays at the white default.
        /// </summary>
        public IfTex2D(int width, int height, int style, int r, int g, int b, DsInterfaceBase itfc_ref)
        {
            Interface_Ref = itfc_ref;

            StyleNum = style;
            Tex = new DsTileTex(width, height, Interface_Ref.GetTileData(style,width,height));
            Col.R = (byte)r;
            Col.G = (byte)g;
            Col.B = (byte)b;
        }
        /// <summary>
        /// Copies the style, tint and interface of an existing panel at a new size. The tile set is
        /// picked again, so a smaller copy can switch from large to small tiles.
        /// </summary>
        public IfTex2D(int width, int height, IfTex2D sameparam_data)
        {
            Interface_Ref = sameparam_data.Interface_Ref;

            StyleNum = sameparam_data.StyleNum;
            Tex = new DsTileTex(width, height, sameparam_data.Interface_Ref.GetTileData(StyleNum, width, height));
            Col = sameparam_data.Col;
        }

        public void Draw(int x, int y)
        {
            // The tint is set before every draw, and this overload uses full alpha 255.
            Tex.SetColor(Col);
            Tex.Draw(x, y, 255f);
        }
        public void Draw(int x,int y,int alpha)
        {
            Tex.SetColor(Col);
            Tex.Draw(x, y, alpha);
        }

        public void End()
        {
            DsFunc.End(Tex);
            Dispose();
        }
        public void Dispose()
        {
        }
    }

    public class IfButton : IDisposable
    {
        DsInterfaceBase Interface_Ref;
        DsTileButton ButtonData;

        int StyleNum = -1;
        Microsoft.Xna.Framework.Color NormalCol = Microsoft.Xna.Framework.Color.White, OnColor = Microsoft.Xna.Framework.Color.White;
        /// <summary>
        /// The n_ values tint the normal state and the o_ values the hovered state; sound is passed
        /// on to the tile button.
        /// </summary>
        public IfButton(int width, int height, int style, int n_r, int n_g, int n_b, int o_r, int o_g, int o_b, DsInterfaceBase itfc_ref,Sound sound)
        {
            Interface_Ref = itfc_ref;
            StyleNum = style;

            NormalCol.R = (byte)n_r;
            NormalCol.G = (byte)n_g;
            NormalCol.B = (byte)n_b;
            OnColor.R = (byte)o_r;
            OnColor.G = (byte)o_g;
            OnColor.B = (byte)o_b;
            ButtonData = new DsTileButton(itfc_ref.GetTileData(style,width,height),width,height, NormalCol, OnColor, sound);
        }
        public DdButton.ButtonStatus GetButtonStatusAndDraw(int x,int y,int alpha)
        {
            return ButtonData.GetButtonStatusAndDraw(x, y, alpha);
        }
        public void End()
        {
            DsFunc.End(ButtonData);
            Dispose();
        }
        public void Dispose()
        {
        }
    }
}
