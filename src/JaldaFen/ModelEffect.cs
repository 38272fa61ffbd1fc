/*
 * Animates an effect over a 60-frame loop from twelve keyframe channels indexed by CO_CONST: size,
 * position and rotation on three axes, alpha, texture number and ISDEST. Each EffectKey keeps
 * frame/value keys sorted by frame, and SetMatrixFromKey bakes them into per-frame scale and
 * translation matrices, rotation quaternions and plain values; it must run again after keys
 * change. GetEffectMatrix then blends two baked frames into one scale-rotate-translate matrix,
 * while LoadFile and WriteFile move the keys to and from a text file.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JaldaFen
{

   

    public class ModelEffect
    {
        public float EffectSpeed;

        /// <summary>
        /// Twelve channels, one per CO_CONST index from SIZE_X (0) to ISDEST (11).
        /// </summary>
        public EffectKey[] Key;
        

        /// <summary>
        /// Baked per-frame values with 60 entries each, filled only by SetMatrixFromKey.
        /// </summary>
        public Quaternion[] RotaKey;
        public Matrix[] TransKey;
        public Matrix[] ScaleKey;
        public float[] AlphaKey;
        public int[] TexNum;
        public int[] IsDest;

        public ModelEffect()
        {

            // Every channel starts with keys at frames 0 and 59 holding its neutral value: 1 for
            // the three sizes, 0 for position and rotation, 255 for alpha, and 0 for TEXNUM and
            // ISDEST.
            this.Key = new EffectKey[12];
            for (int i = 0; i < 12; i++) this.Key[i] = new EffectKey();

            {
                for (int i = 0; i < 3; i++)
                {
                    this.Key[i].AddKeyData(0, 1f);
                    this.Key[i].AddKeyData(59, 1f);
                }
                for (int i = 3; i < 9; i++)
                {
                    this.Key[i].AddKeyData(0, 0f);
                    this.Key[i].AddKeyData(59, 0f);
                }
                this.Key[CO_CONST.ALPHA].AddKeyData(0, 255f);
                this.Key[CO_CONST.ALPHA].AddKeyData(59, 255f);
                this.Key[CO_CONST.TEXNUM].AddKeyData(0, 0f);
                this.Key[CO_CONST.TEXNUM].AddKeyData(59, 0f);
                this.Key[CO_CONST.ISDEST].AddKeyData(0, 0f);
                this.Key[CO_CONST.ISDEST].AddKeyData(59, 0f);
            }

            this.RotaKey = new Quaternion[60];
            this.TransKey = new Matrix[60];
            this.ScaleKey = new Matrix[60];
            this.AlphaKey = new float[60];
            this.TexNum = new int[60];
            this.IsDest = new int[60];
            // Bakes the defaults so the per-frame arrays are filled before any key is edited.
            this.SetMatrixFromKey();

        }


        /// <summary>
        /// The file holds twelve blocks in channel order, each a key count followed by "frame
        /// value" lines separated by single spaces. Keys are merged into the existing ones through
        /// AddKeyData, so the default frame 0 and 59 keys stay unless the file overrides them.
        /// </summary>
        public void LoadFile(string path)
        {
            FileInfo f = new FileInfo(path);
            // Closed even when a line fails to parse.
            using StreamReader r = f.OpenText();

            

            string[] charset;

            int num_data=0;

            for (int i = 0; i < 12; i++)
            {
                num_data = int.Parse(r.ReadLine());



                for (int j = 0; j < num_data; j++)
                {
                    charset = r.ReadLine().Split(' ');
  
                    // Frames must lie in 0 to 59, because SetMatrixFromKey writes each key's frame
                    // into 60-slot arrays.
                    this.Key[i].AddKeyData(int.Parse(charset[0]), float.Parse(charset[1]));
                }
            }

            r.ReadLine();

            r.Close();
            r.Dispose();




            this.SetMatrixFromKey();
        }


        /// <summary>
        /// Writes the layout LoadFile reads: for each of the twelve channels a key count, then one
        /// "frame value" line per key, with values formatted by ToString in the current culture and
        /// encoded as Shift-JIS.
        /// </summary>
        public void WriteFile(string path)
        {
            StreamWriter w = new StreamWriter(path, false, Encoding.GetEncoding("shift_jis"));

            for (int i = 0; i < 12; i++)
            {
                w.WriteLine(this.Key[i].KeyNum.Count);
                for (int j = 0; j < this.Key[i].KeyNum.Count; j++)
                {
                    w.WriteLine(this.Key[i].KeyNum[j].ToString() + " " + this.Key[i].Key[j].ToString());
                }
            }


            w.Close();
            w.Dispose();
        }

    
        /// <summary>
        /// Fills a 12-by-60 table from the keys, then turns each frame's column into the baked
        /// arrays. Frames outside the first and last key stay 0; the frame 0 and 59 keys added by
        /// the constructor, which DeleteKeyData keeps, make the keys span every frame.
        /// </summary>
        public void SetMatrixFromKey()
        {

            float[,] data = new float[12, 60];

            {
                int number;
                int num;
                float a;

                // Channels 0 to 9 are interpolated linearly between neighbouring keys, with both
                // end frames written. Example: keys (0, 0) and (10, 5) give a = 0.5, so frame 4
                // gets 2.
                for (int i = 0; i < 10; i++)
                {
                    number = this.Key[i].Key.Count;

                    for (int j = 0; j < number - 1; j++)
                    {
                        // Two keys on the same frame would make num 0 and divide by zero;
                        // AddKeyData replaces a value on a duplicate frame instead of adding a
                        // second key.
                        num = this.Key[i].KeyNum[j + 1] - this.Key[i].KeyNum[j];

                        a = (this.Key[i].Key[j + 1] - this.Key[i].Key[j]) / num;


                        for (int k = 0; k < num + 1; k++)
                        {
                            data[i, this.Key[i].KeyNum[j] + k] = this.Key[i].Key[j] + a * k;
                        }
                    }
                }



                // TEXNUM and ISDEST are stepped, so a key's value holds until the next key. A
                // frame shared by two pairs is written by both and the later pair wins: keys (0,
                // 0), (30, 2), (59, 2) give 0 for frames 0 to 29 and 2 from frame 30 on.
                for (int i = 10; i < 12; i++)
                {
                    number = this.Key[i].Key.Count;

                    for (int j = 0; j < number; j++)
                    {
                        if (j == number - 1)
                        {
                            // The last key has no successor, so only its own frame is written.
                            data[i, this.Key[i].KeyNum[j]] = this.Key[i].Key[j];
                            break;
                        }

                        num = this.Key[i].KeyNum[j + 1] - this.Key[i].KeyNum[j];
                        for (int k = 0; k <= num; k++)
                        {

                            data[i, this.Key[i].KeyNum[j] + k] = this.Key[i].Key[j];

                        }




                    }
                }


            }

            {
                for (int i = 0; i < 60; i++)
                {
                    // Yaw, pitch and roll values are passed to Quaternion.CreateFromYawPitchRoll,
                    // which takes radians.
                    this.RotaKey[i] = Quaternion.CreateFromYawPitchRoll(
                       data[CO_CONST.ROTATE_YAW, i], data[CO_CONST.ROTATE_PITCH, i], data[CO_CONST.ROTATE_ROLL, i]);

                    this.ScaleKey[i] = Matrix.CreateScale(data[CO_CONST.SIZE_X, i], data[CO_CONST.SIZE_Y, i], data[CO_CONST.SIZE_Z, i]);

                    this.TransKey[i] = Matrix.CreateTranslation(data[CO_CONST.POSI_X, i], data[CO_CONST.POSI_Y, i], data[CO_CONST.POSI_Z, i]);

                    this.AlphaKey[i] = data[CO_CONST.ALPHA, i];
                    // Stepped values are cast to int, dropping any fraction.
                    this.TexNum[i] = (int)data[CO_CONST.TEXNUM, i];
                    this.IsDest[i] = (int)data[CO_CONST.ISDEST, i];
                }
            }


        }

        /// <summary>
        /// frame must be 0 to 59, and time runs from 0 (this frame) to 1 (the next). Translation
        /// and scale matrices are weighted by 1 - time and time through
        /// DdFunc.MatrixMultiplyWithFloat and summed, rotation uses Slerp, and the product applies
        /// scale, then rotation, then translation.
        /// </summary>
        public Matrix GetEffectMatrix(int frame, float time)
        {
            Matrix returnmat = Matrix.Identity;

            Matrix workmatT, workmatS, workmatR;
            Quaternion quate;

            // Frame 59 blends toward frame 0 so playback loops without reading past the array.
            if (frame != 59)
            {
                workmatT = DdFunc.MatrixMultiplyWithFloat(this.TransKey[frame], 1 - time) +
                        DdFunc.MatrixMultiplyWithFloat(this.TransKey[frame + 1], time);

                workmatS = DdFunc.MatrixMultiplyWithFloat(this.ScaleKey[frame], 1 - time) +
                    DdFunc.MatrixMultiplyWithFloat(this.ScaleKey[frame + 1], time);

                quate = Quaternion.Slerp(this.RotaKey[frame], this.RotaKey[frame + 1], time);
            }
            else
            {
                workmatT = DdFunc.MatrixMultiplyWithFloat(this.TransKey[frame], 1 - time) +
                        DdFunc.MatrixMultiplyWithFloat(this.TransKey[0], time);

                workmatS = DdFunc.MatrixMultiplyWithFloat(this.ScaleKey[frame], 1 - time) +
                    DdFunc.MatrixMultiplyWithFloat(this.ScaleKey[0], time);
                quate = Quaternion.Slerp(this.RotaKey[frame], this.RotaKey[0], time);
            }

           
            workmatR = Matrix.CreateFromQuaternion(quate);



            return Matrix.Multiply(Matrix.Multiply(workmatS, workmatR), workmatT);
        }


        /// <summary>
        /// KeyNum and Key are parallel lists sorted by frame number, holding at most one key per
        /// frame when filled through AddKeyData.
        /// </summary>
        public class EffectKey
        {
            public List<int> KeyNum;
            public List<float> Key;

            public EffectKey()
            {
                this.KeyNum = new List<int>();
                this.Key = new List<float>();

            }

            /// <summary>
            /// Replaces the value on an existing frame, inserts before the first larger frame, or
            /// appends after the last. Example: with keys at 0 and 59, adding 30 inserts at index
            /// 1, giving 0, 30, 59.
            /// </summary>
            public void AddKeyData(int num, float data)
            {
                if (this.Key.Count == 0)
                {
                    this.KeyNum.Add(num);
                    this.Key.Add(data);
                    return;
                }

                for (int i = 0; i < this.KeyNum.Count; i++)
                {
                    if (this.KeyNum[i] == num)
                    {
                        this.Key[i] = data;
                        break;
                    }
                    else if (num < this.KeyNum[i])
                    {
                        this.Key.Insert(i, data);
                        this.KeyNum.Insert(i, num);
                        break;
                    }
                    else if (i == this.KeyNum.Count-1)
                    {
                        this.KeyNum.Add(num);
                        this.Key.Add(data);
                        break;
                    }
                }
            }

            public void DeleteKeyData(int num)
            {
                // Frames 0 and 59 cannot be removed, which keeps the full span SetMatrixFromKey
                // relies on.
                if (num == 0 || num == 59)
                {
                    return;
                }

                for (int i = 0; i < this.KeyNum.Count; i++)
                {
                    if (this.KeyNum[i] == num)
                    {
                        this.KeyNum.RemoveAt(i);
                        this.Key.RemoveAt(i);
                    }
                }
            }

            /// <summary>
            /// Returns true and sets data when a key sits on frame num; otherwise data is left
            /// unchanged.
            /// </summary>
            public bool IsTrueKey(int num, ref float data)
            {
                for (int i = 0; i < this.KeyNum.Count; i++)
                {
                    if (num == this.KeyNum[i])
                    {
                        data = this.Key[i];
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
