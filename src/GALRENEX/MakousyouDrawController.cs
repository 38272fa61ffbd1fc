/*
 * Draws small portraits with a frame and an optional name label, using fixed texture regions set
 * up once in the constructor, and releases those textures in End.
 */
using System;
using JaldaFen_SECOND;
using JaldaFen;

namespace GALRENEX
{
    //穴のマスクデータ小をゲーム中に表示するクラス
	public class MakousyouDrawController : IDisposable
	{
		DsMultiTex[] SmallMakousyouTex;
		DsMultiTex SmallWakuTex;
        Tex2D NameTex;
		public MakousyouDrawController()
		{
			SmallMakousyouTex = new DsMultiTex[2]; 
			for (int j = 0; j < 2; j++)
			{
                //テクスチャの5分割 UVが個別タイプ 頂点がセットで

                SmallMakousyouTex[j] = new DsMultiTex(5, CL17C.NUMMAKOUSYOU,DS_MULTITEX_TYPE.FOUR,true,64,32,64,32);
                
				for (int i = 0; i < CL17C.NUMMAKOUSYOU; i++)
				{
					// Portraits sit five per row in 192-pixel steps, with variant j shifted 96
					// pixels right; index 7 of variant 1 maps to x = 2*192+96 = 480, y = 96.
					int x = i % 5 * 96 * 2 + 96 * j;
					int y = i / 5 * 96;
					SmallMakousyouTex[j].SetTexUV(i, x, y);
				}
            }
            //テクスチャの5分割 UVが個別タイプ 頂点がセットで
			SmallWakuTex = new DsMultiTex(7, 2,DS_MULTITEX_TYPE.FOUR,true,64,32,64,32);

			for (int i = 0; i < 2; i++)
			{
				// Entry 0 sits at (256,256) and entry 1 at (352,256); DrawSmall always draws entry
				// 1.
				SmallWakuTex.SetTexUV(i, 256 + 96 * i, 256);//有効度系
			}

            NameTex = new JaldaFen.Tex2D(7, CL17C.NUMMAKOUSYOU,0,0,64,32);
            for (int i = 0; i < CL17C.NUMMAKOUSYOU; i++)
            {
                NameTex.SetTexUV(i, 768, 96 + 32 * i, 64, 32);
            }


        }
		//穴のマスクデータを小表示にして表示する
		//穴データ番号、表示位置x、表示場所y、武将データ or　武将イベントデータ、アルファ、名前も表示するか
		//武将の切り替えはデータ番号の変更で行う。bat切り替えは種類の見せる場所の切り替えで行う
		//基本的に一人一人で呼ぶ必要はない。
		public void DrawSmall(int makousyou, int x, int y, int type, int alpha = 255,bool needname = true)
		{
			// type selects one of the two portrait variants, so it must be 0 or 1, and makousyou
			// must be below CL17C.NUMMAKOUSYOU.
			SmallMakousyouTex[type].ChangeUseVertexNum(makousyou);
			SmallMakousyouTex[type].Draw(x, y, alpha);


			SmallWakuTex.ChangeUseVertexNum(1);
			SmallWakuTex.Draw(x, y, alpha);

            if (needname)
            {
                NameTex.ChangeUseVertexNum(makousyou);
                NameTex.Draw(x + 17, y + 87, alpha);
            }
		}

		public void End()
		{
			DsFunc.End(SmallMakousyouTex);
			DsFunc.End(SmallWakuTex);
			DdFunc.End(NameTex);
			Dispose();
		}

        public void Dispose()
        {
        }
    }
}
