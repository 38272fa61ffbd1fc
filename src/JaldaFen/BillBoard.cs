/*
 * Holds the state of a textured quad placed at a 3D position: size, per-vertex texture rectangles
 * kept as 0–1 UV ranges, alpha, scale and a world matrix. The texture is either an entry of the
 * shared GV.G_Main.SystemTexture array chosen by index, or, from the second constructor, a TexData
 * loaded from a path with GlobalTexNum left at -1. Both constructors allocate the UV arrays before
 * calling ParamSet. Vertex count, UV and alpha setters raise IsChangeStatus, while position and
 * scale setters only assign fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JaldaFen;

namespace JaldaFen
{
    public class BillBoard : IDisposable
    {
        public VertexBuffer vertexBuffer;
        public int NumUseVert;
        int UseVertNum;

        public Vector3 Position;
        float Width, Height;
        /// <summary>
        /// There is one entry per vertex slot, sized by NumUseVert: su/sv hold the start corner,
        /// eu/ev the end corner. The defaults 0 and 1 cover the whole texture.
        /// </summary>
        float[] tex_su, tex_sv;
        float[] tex_eu, tex_ev;
        float cut_width, cut_height;
        public bool dest_one;

        bool IsChangeStatus;

        public Matrix MatWorld = Matrix.Identity;
        /// <summary>
        /// -1 makes SetTexUV measure against Tex instead of the shared system texture array.
        /// </summary>
        public int GlobalTexNum = -1;

        int Alpha = 255;

        public Vector3[] PositionData; public TexData Tex;
        public bool IsBillboard = true;
        public float Scale = 1f;


        public BillBoard(int g_texnum, int numvert, float p_x, float p_y, float p_z, float s_x, float s_y, bool isdest)
        {
            GlobalTexNum = g_texnum;
            NumUseVert = numvert;
            Position.X = p_x;
            Position.Y = p_y;
            Position.Z = p_z;
            Width = s_x;
            Height = s_y;
            cut_width = s_x;
            cut_height = s_y;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];

            for (int i = 0; i < NumUseVert; i++)
            {
                tex_su[i] = 0;
                tex_sv[i] = 0;
                tex_eu[i] = 1;
                tex_ev[i] = 1;
            }

            IsChangeStatus = true;

            PositionData = new Vector3[4];
            ParamSet();
            // isdest can only turn dest_one on here, and false leaves it at its default false.
            // SetIsDest can change it later.
            if (isdest)
            {
                dest_one = true;
            }
        }
        public BillBoard(string texpath, int texsize, int numvert, float p_x, float p_y, float p_z, float s_x, float s_y, bool isdest, bool isbillboard)
        {
            // The texture is loaded square, using texsize for both width and height.
            Tex = new TexData(texpath, texsize, texsize);
            GlobalTexNum = -1;
            NumUseVert = numvert;
            Position.X = p_x;
            Position.Y = p_y;
            Position.Z = p_z;
            Width = s_x;
            Height = s_y;
            cut_width = s_x;
            cut_height = s_y;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];

            for (int i = 0; i < NumUseVert; i++)
            {
                tex_su[i] = 0;
                tex_sv[i] = 0;
                tex_eu[i] = 1;
                tex_ev[i] = 1;
            }

            IsChangeStatus = true;

            PositionData = new Vector3[4];

            IsBillboard = isbillboard;

            ParamSet();
            if (isdest)
            {
                dest_one = true;
            }
        }

        /// <summary>
        /// Moving the quad does not raise IsChangeStatus, unlike UV, vertex-count and alpha
        /// changes.
        /// </summary>
        public void ChangePosition(float x, float y, float z)
        {
            Position.X = x;
            Position.Y = y;
            Position.Z = z;
        }
        public void ChangePosition(Vector3 v)
        {
            Position = v;
        }
        public void ChangePositionPlus(float dx, float dy, float dz)
        {
            Position.X += dx;
            Position.Y += dy;
            Position.Z += dz;
        }

        public void ChangeUseVertexNum(int vertnum)
        {
            UseVertNum = vertnum;
            IsChangeStatus = true;
        }

        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            // Valid slots are 0 to NumUseVert-1. Anything else shows a message and leaves every
            // array as it was.
            if (vertnum >= tex_eu.Length || vertnum < 0)
            {
                MsgBox.Show("SetTexUVにおけるバーテックス番号が不正です");
                return;
            }

            if (GlobalTexNum != -1)
            {
                // Pixel values become UV fractions. On a 256-wide texture, te_su 64 and wid 32
                // give su 0.25 and eu 0.375.
                tex_su[vertnum] = (float)te_su / (float)GV.G_Main.SystemTexture[GlobalTexNum].GetWidth();
                tex_sv[vertnum] = (float)te_sv / (float)GV.G_Main.SystemTexture[GlobalTexNum].GetHeight();
                tex_eu[vertnum] = ((float)te_su + (float)wid) / GV.G_Main.SystemTexture[GlobalTexNum].GetWidth();
                tex_ev[vertnum] = ((float)te_sv + (float)hei) / GV.G_Main.SystemTexture[GlobalTexNum].GetHeight();
            }
            else
            {
                tex_su[vertnum] = (float)te_su / (float)Tex.GetWidth();
                tex_sv[vertnum] = (float)te_sv / (float)Tex.GetHeight();
                tex_eu[vertnum] = ((float)te_su + (float)wid) / Tex.GetWidth();
                tex_ev[vertnum] = ((float)te_sv + (float)hei) / Tex.GetHeight();
            }

            IsChangeStatus = true;
        }

        public void SetAlpha(int alpha)
        {
            // The flag is raised only on a real change, so setting the same alpha again leaves it
            // untouched.
            if (alpha != Alpha) { IsChangeStatus = true; }
            this.Alpha = alpha;
        }
        public void ParamSet()
        {
            if (this.vertexBuffer != null) { this.vertexBuffer.Dispose(); }

            MsgBox.Show("未実装です：ParamSet()");
        }
        public void SetIsDest(bool isdest)
        {
            dest_one = isdest;
        }

        public void SetScale(float scale)
        {
            Scale = scale;
        }

        public void Draw(bool isnotlote_y)
        {
            MsgBox.Show("未実装です。Draw(bool isnotlote_y)");
        }

        public void End()
        {
            // The vertex buffer is released here because Dispose in this class does not touch it.
            if (this.vertexBuffer != null) { this.vertexBuffer.Dispose(); }
            this.Dispose();
            Dispose();
        }

        public void Dispose()
        {
        }
    }
}
