/*
 * Keeps the same per-vertex UV and position state as BillBoard, but takes its texture only from
 * the shared GV.G_Main.SystemTexture array by GlobalTexNum. It adds a second MatTrans matrix and
 * has no TexData, alpha setter or billboard flag. Both End and Dispose release the vertex buffer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JaldaFen;

namespace JaldaFen
{
    public class BillBoardFix : IDisposable
    {
        public VertexBuffer vertexBuffer;
        public int NumUseVert;
        int UseVertNum;

        public Vector3 Position;
        float Width, Height;
        float[] tex_su, tex_sv;
        float[] tex_eu, tex_ev;
        float cut_width, cut_height;
        public bool dest_one;

        bool IsChangeStatus;

        /// <summary>
        /// Both matrices start as identity, so an untouched instance applies no transform.
        /// </summary>
        public Matrix MatWorld = Matrix.Identity;
        public Matrix MatTrans = Matrix.Identity;
        public int GlobalTexNum = -1;

        int alpha = 255;

        public BillBoardFix(int g_texnum, int numvert, float p_x, float p_y, float p_z, float s_x, float s_y)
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
            // The defaults 0 and 1 map each vertex slot to the full texture until SetTexUV narrows
            // it.
            for (int i = 0; i < NumUseVert; i++)
            {
                tex_su[i] = 0;
                tex_sv[i] = 0;
                tex_eu[i] = 1;
                tex_ev[i] = 1;
            }
            IsChangeStatus = true;

            MsgBox.Show("未実装です：BillBoardFix(int g_texnum, int numvert, float p_x, float p_y, float p_z, float s_x, float s_y)");
        }
        public void ChangePosition(float x, float y, float z)
        {
            Position.X = x;
            Position.Y = y;
            Position.Z = z;
            MsgBox.Show("未実装です：ChangePosition(float x, float y, float z)");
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
            MsgBox.Show("未実装です：ChangePositionPlus(float dx, float dy, float dz)");
        }
        public void ChangeUseVertexNum(int vertnum)
        {
            UseVertNum = vertnum;
            IsChangeStatus = true;
        }

        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            // Valid slots are 0 to NumUseVert-1, and an out-of-range slot shows a message and
            // changes nothing.
            if (vertnum >= tex_eu.Length || vertnum < 0)
            {
                MsgBox.Show("SetTexUVにおけるバーテックス番号が不正です");
                return;
            }
            // With no -1 branch, GlobalTexNum must index SystemTexture. On a 128-high texture,
            // te_sv 32 and hei 64 give sv 0.25 and ev 0.75.
            tex_su[vertnum] = (float)te_su / (float)GV.G_Main.SystemTexture[GlobalTexNum].GetWidth();
            tex_sv[vertnum] = (float)te_sv / (float)GV.G_Main.SystemTexture[GlobalTexNum].GetHeight();
            tex_eu[vertnum] = ((float)te_su + (float)wid) / GV.G_Main.SystemTexture[GlobalTexNum].GetWidth();
            tex_ev[vertnum] = ((float)te_sv + (float)hei) / GV.G_Main.SystemTexture[GlobalTexNum].GetHeight();
        }
        public void ParamSet()
        {
            MsgBox.Show("未実装です：ParamSet()");
        }

        public void Draw()
        {
            MsgBox.Show("未実装です： Draw()");
        }
        public void End()
        {
            if (this.vertexBuffer != null) { this.vertexBuffer.Dispose(); }
            this.Dispose();
            Dispose();
        }
        public void Dispose()
        {
            // Dispose releases the buffer itself, so calling it directly frees the graphics
            // resource without going through End.
            if (this.vertexBuffer != null) { this.vertexBuffer.Dispose(); }
        }

    }
}
