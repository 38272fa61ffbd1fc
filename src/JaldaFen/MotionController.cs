/*
 * Samples the current AnimationSet between two key frames and builds one matrix per animation. The
 * constructor makes one KeySet per Animation in the first set; Calc passes the two frame indices
 * and the blend factor to every KeySet, whose Keys blend rotation, scale and translation
 * separately. GetCalcedMatrix then returns a KeySet's scale-rotate-translate product, so Calc must
 * run first for the matrices to reflect a frame; until then each one is the identity.
 */
using System; using System.Collections.Generic; using System.Text; using Microsoft.Xna.Framework; 

using System.IO; using JaldaFen;

namespace JaldaFen
{



    

    public class MotionController
    {
        /// <summary>
        /// /////0:回転　１:スケール ２:移動///////////
        /// </summary>
        public enum KEYTYPE
        {
            ROTATION,SCALE,TRANLATE
        }

        public enum KEYTYPEA
        {
            POSITION_X , POSITION_Y , POSITION_Z,
            ROTE_YAW , ROTE_PITCH , ROTE_ROLL, 
            SCALE_X , SCALE_Y , SCALE_Z,    ALPHA

        }

       List<AnimationSet> AnimSet;
     
        /// <summary>
        /// Selects the AnimationSet read by Calc and GetMaxFrameNum; every set needs at least as
        /// many animations as the first, because the KeySet indices come from it.
        /// </summary>
        public int CurAnimSetNum = 0;

        List<KeySet> CalcedKey;




        public MotionController(List<AnimationSet> animset)
        {
            this.AnimSet= animset;

            this.CalcedKey = new List<KeySet>();
            for (int i = 0; i < animset[0].AnimData.Length; i++)
            {
                this.CalcedKey.Add(new KeySet(i));
            }
        }


        public int GetMaxFrameNum()
        {
            // Only the first animation of the current set is asked, so its key count stands for
            // all of them.
            return this.AnimSet[this.CurAnimSetNum].AnimData[0].Key.NumKey;
        }

        /// <summary>
        /// framenum_b and framenum_a index the key arrays and frametime weights them, with 0 giving
        /// frame b and 1 giving frame a.
        /// </summary>
        public void Calc(int framenum_b,int framenum_a, float frametime)
        {
            for (int i = 0; i < this.CalcedKey.Count; i++)
            {
                this.CalcedKey[i].Calc(framenum_b,framenum_a, frametime, this.AnimSet[this.CurAnimSetNum]);
            }
        }

        public class KeySet
        {
            public int TargetAnimNum = -1;

            public Key[] KeyData;

            public KeySet(int animnum)
            {

                this.TargetAnimNum = animnum;

                // Indexed by KEYTYPE: 0 rotation, 1 scale, 2 translation.
                this.KeyData = new Key[3];

                for (int i = 0; i < KeyData.Length; i++)
                {
                    this.KeyData[i] = new Key((KEYTYPE)i);
                }
            }

            public void Calc(int framenum_b, int framenum_a, float frametime, AnimationSet animset)
            {
                Animation anim = animset.AnimData[this.TargetAnimNum];
                for (int i = 0; i < this.KeyData.Length; i++)
                {
                    this.KeyData[i].Calc(framenum_b,framenum_a, frametime, anim);
                }
            }

            /// <summary>
            /// 行列の掛け算をしています。
            /// 変更するときは用注意です
            /// </summary>
            /// <returns></returns>
            public Matrix GetCalcedKey()
            {
                // Under XNA's row-vector order this applies scale, then rotation, then
                // translation; reordering the factors changes the result.
                return this.KeyData[1].Data * this.KeyData[0].Data * this.KeyData[2].Data;

            }

            public class Key
            {
                public KEYTYPE Type;
                public Matrix Data = Matrix.Identity;
                public Key(KEYTYPE type)
                {
                    this.Type = type;
                }

                public void Calc(int framenum_b, int framenum_a, float frametime, Animation anim)
                {
                    switch (Type)
                    {

                        case KEYTYPE.ROTATION:
                            Quaternion quateb = anim.Key.rotaKey[framenum_b];
                            Quaternion quatea = anim.Key.rotaKey[framenum_a];

                            // A linear blend, renormalized so the rotation picks up no scale
                            // between keys.
                            Quaternion quate = quateb * (1.0f - frametime) + quatea * frametime;
                            quate.Normalize();
                            this.Data = Matrix.CreateFromQuaternion(quate);
                            break;
                        case KEYTYPE.SCALE:

                          
                            // Whole matrices are blended element by element; for frametime 0.25
                            // the result is 0.75 of frame b plus 0.25 of frame a.
                            this.Data = anim.Key.scaleKey[framenum_b]*(1.0f-frametime)+anim.Key.scaleKey[framenum_a]*frametime;
                            break;

                        case KEYTYPE.TRANLATE:

                           

                            this.Data = anim.Key.posiKey[framenum_b]*(1.0f-frametime)+ anim.Key.posiKey[framenum_a]*frametime;
                            break;

                    }
                }
                

            }
        }

     

        /// <summary>
        /// Animationの名前と合致するフレームに行列情報をアタッチしたものを返す
        /// </summary>
        /// <returns></returns>
        public Matrix GetCalcedMatrix(int animnum)
        {
            return this.CalcedKey[animnum].GetCalcedKey();
        }








    }
}
