/*
 * Reads a brace-structured text model file one line at a time through shared static state and,
 * when opened for writing, rewrites parts of it to a Shift-JIS output file. OpenFile,
 * OpenFileForAnimation or OpenFileForLoadModel set Reader (the first two also Writer), then every
 * parsing step calls GetNextLineCharSet, which keeps the current line's tokens in CharSet with one
 * line of lookahead in NextCharSet. FRAMEDATA.Load builds a first-child/next-sibling frame tree,
 * handing Mesh blocks to MESHDATA and SkinWeights blocks to SkinWeightsBeforeCalc, which fill the
 * shared lists and arrays on EG. WriteBoneFrame and WriteMeshData later emit the tree and mesh,
 * and CloseFile resets the cursor so the next open primes the lookahead again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using JaldaFen;


namespace JaldaFen
{

    /// <summary>
    /// All members are static, so only one file can be parsed at a time and every nested class
    /// reads and advances the same cursor.
    /// </summary>
    public class EG
    {

        public static KeyData[] Key;

        public static StreamReader Reader = null;
        public static StreamWriter Writer = null;


        /// <summary>
        /// tempString is the raw text of the current line and nextTempString that of the lookahead
        /// line; they move in step with CharSet and NextCharSet.
        /// </summary>
        public static string tempString = "";
        public static string nextTempString = "";
        /// <summary>
        /// Token arrays for the next line, the current line and the previous one; null before the
        /// first read and after CloseFile.
        /// </summary>
        public static string[] NextCharSet = null; public static string[] CharSet = null; public static string[] BeforeCharSet = null;
        public static string[] TagType = null;

        /// <summary>
        /// Counts SkinWeights blocks that list no vertices; each such block also adds an empty
        /// string to SkinWeight_OffsetMat.
        /// </summary>
        public static int numDisableSkinWeights=0;
        public static bool IsAnim = false;
        public static bool IsSkinnedMesh = false;

        public static List<string> AnimationName=null;
        public static int[] AnimationNumber = null;

        public static List<string> FrameName = null; 
        public static int[] FrameNumber = null;
        public static List<string> FrameType = null;

        public static List<string> SkinWeightsName = null;
        /// <summary>
        /// Raw offset-matrix lines, one per SkinWeights block in reading order, with an empty
        /// string for a block with no vertices.
        /// </summary>
        public static List<string> SkinWeight_OffsetMat=null;

        public static string MeshFrameName="";

        /// <summary>
        /// Replaced by FRAMEDATA.Load for each Mesh block met, so it holds the last mesh read.
        /// </summary>
        public static MESHDATA MeshData=null;

        public static int numMesh = 0;

        /// <summary>
        /// Slots are filled by block position in MESHDATA.Load, and slots of blocks without
        /// vertices stay null; the array must be allocated before a mesh is loaded.
        /// </summary>
        public static SkinWeightsBeforeCalc[] SWeightsBefore=null;
        public static SkinWeightsAfterCalc SW=null;





        /// <summary>
        /// The output is writepath plus ".tco", overwritten if present, and TagType gets a fresh
        /// 50-slot array. CharSet and NextCharSet are not cleared here, so the first
        /// GetNextLineCharSet primes correctly only from their initial null or after CloseFile.
        /// </summary>
        public static void OpenFile(string readpath,string writepath)
        {



            // A fixed subdirectory under the application's startup folder is created when missing.
            if (!Directory.Exists(Application.StartupPath + @"/tyuukan"))
            {

                //.Exists()メソッドは、 指定したパスが存在すればtrue、存在しなければfalseを返す。
                Directory.CreateDirectory(Application.StartupPath + @"/tyuukan");
            }

            FileInfo f = new FileInfo(readpath);
            Reader = f.OpenText();

            Writer = new StreamWriter(writepath + ".tco", false, Encoding.GetEncoding("shift_jis"));


            TagType = new string[50];


        }
        /// <summary>
        /// Like OpenFile, but writes to writepath plus ".tcm" and leaves TagType and the startup
        /// subdirectory alone.
        /// </summary>
        public static void OpenFileForAnimation(string readpath, string writepath)
        {


            FileInfo f = new FileInfo(readpath);
            Reader = f.OpenText();

            Writer = new StreamWriter(writepath + ".tcm", false, Encoding.GetEncoding("shift_jis"));
        }
        /// <summary>
        /// Opens for reading only and clears the cursor fields, so the first GetNextLineCharSet
        /// reads two lines to fill both the current line and the lookahead; Writer keeps whatever
        /// it held.
        /// </summary>
        public static void OpenFileForLoadModel(string path)
        {
            FileInfo f = new FileInfo(path);
            Reader = f.OpenText();

            tempString = null;
            nextTempString = null;
            NextCharSet =  null; CharSet =  null; BeforeCharSet =  null;
            TagType =  null;
        }






        /// <summary>
        /// Advances one line and reads its first sixteen space-separated tokens row by row into M11
        /// through M44; a line with fewer tokens throws, and float.Parse follows the current
        /// culture.
        /// </summary>
        public static Matrix GetTransformMatrix()
        {
            Matrix retmat;

            EG.GetNextLineCharSet(" ");

            retmat.M11 = float.Parse(EG.CharSet[0]);
            retmat.M12 = float.Parse(EG.CharSet[1]);
            retmat.M13 = float.Parse(EG.CharSet[2]);
            retmat.M14 = float.Parse(EG.CharSet[3]);

            retmat.M21 = float.Parse(EG.CharSet[4]);
            retmat.M22 = float.Parse(EG.CharSet[5]);
            retmat.M23 = float.Parse(EG.CharSet[6]);
            retmat.M24 = float.Parse(EG.CharSet[7]);

            retmat.M31 = float.Parse(EG.CharSet[8]);
            retmat.M32 = float.Parse(EG.CharSet[9]);
            retmat.M33 = float.Parse(EG.CharSet[10]);
            retmat.M34 = float.Parse(EG.CharSet[11]);

            retmat.M41 = float.Parse(EG.CharSet[12]);
            retmat.M42 = float.Parse(EG.CharSet[13]);
            retmat.M43 = float.Parse(EG.CharSet[14]);
            retmat.M44 = float.Parse(EG.CharSet[15]);

            return retmat;
        }



        /// <summary>
        /// スキンウェイツに記述されている順番を前計算された順番を対照に求める
        /// </summary>
        /// <returns></returns>
        public static int GetSkinWeightsNumber(string name)
        {
            // The index returned is the slot the block got in MESHDATA.Load, so blocks without
            // vertices still use up a number; -1 means no loaded block has that name.
            for (int i = 0; i < EG.SWeightsBefore.Length; i++)
            {
                if ((EG.SWeightsBefore[i] != null)&&(EG.SWeightsBefore[i].Name == name))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Skips a whole brace block starting at the current line, which must be a two-token line
        /// ending in "{". Depth rises on each two-token line ending in "{" and falls on each lone
        /// "}" line, and the loop stops when depth is back to zero, leaving CharSet on the line
        /// after the closing brace. If the current line opens no block, only one line is skipped.
        /// </summary>
        public static void RemoveTag()
        {
            int n = 0;
            do
            {
                switch (EG.CharSet.Length)
                {
                    case 1:
                        if (EG.CharSet[0] == "}")
                        {
                            n--;
                        }
                        break;
                    case 2:
                        if (EG.CharSet[1] == "{")
                        {
                            n++;
                        }
                        break;
                }

                EG.GetNextLineCharSet(" ");
            } while (n != 0);
        }
        /// <summary>
        /// Sizes FrameNumber and AnimationNumber to the number of SkinWeights slots; it must run
        /// after SWeightsBefore is allocated and before SetAnimNumber(List) writes into them.
        /// </summary>
        public static void SetAnimNumber() 
        {
            EG.AnimationNumber = new int[EG.SWeightsBefore.Length];
            EG.FrameNumber = new int[EG.SWeightsBefore.Length];
        }



        /// <summary>
        /// Reader must be open, while Writer may be null because OpenFileForLoadModel does not set
        /// it. Clearing the cursor fields makes the next open prime the lookahead from scratch.
        /// </summary>
        public static void CloseFile()
        {
            EG.Reader.Close();
            EG.Reader.Dispose();
            if (EG.Writer != null)
            {
                EG.Writer.Close();
                EG.Writer.Dispose();
            }

            EG.tempString = null;
            EG.nextTempString = null;
            EG.NextCharSet = null; EG.CharSet = null; EG.BeforeCharSet = null;
            EG.TagType = null;
        }
        /// <summary>
        /// The advance comes before the test, so the current line is not matched. CharSet becomes
        /// null at end of input, so a tag that never appears ends in an exception.
        /// </summary>
        public static void SearchTag(string tagname)
        {
            do
            {
                EG.GetNextLineCharSet(" ");
            } while (EG.CharSet[0] != tagname);
        }



        /// <summary>
        /// Shifts the window by one line: the lookahead becomes current and Bunkatu reads a new
        /// lookahead. On the first call the lookahead is still null, so the shift is repeated once,
        /// after which CharSet holds the first line and NextCharSet the second. At end of input
        /// NextCharSet becomes null, and on the following call CharSet does too.
        /// </summary>
        public static void GetNextLineCharSet(string bunkatumoji)
        {
            EG.BeforeCharSet = EG.CharSet;


            EG.CharSet = EG.NextCharSet;

            //２行データの文字列を持つからデータの順番を変更する
            EG.tempString = EG.nextTempString;


            EG.Bunkatu(bunkatumoji);
            if (EG.CharSet == null)
            {


                EG.CharSet = EG.NextCharSet;

                //２行データの文字列を持つからデータの順番を変更する
                EG.tempString = EG.nextTempString;


                EG.Bunkatu(bunkatumoji);
            }

        }
        /// <summary>
        /// Reads the next line into nextTempString and its tokens into NextCharSet, skipping up to
        /// two lines that are empty or a single space; a null read sets NextCharSet to null. Tokens
        /// come from replacing the separator with "@" and splitting on "@", so an "@" already in
        /// the text also splits.
        /// </summary>
        private static void Bunkatu(string bunkatumoji)
        {
            do
            {
                EG.nextTempString = EG.Reader.ReadLine();
                if (EG.nextTempString == null)
                {
                    EG.NextCharSet = null; return;
                }
                if (EG.nextTempString == "" || EG.nextTempString == " ")
                {
                    EG.nextTempString = EG.Reader.ReadLine();
                    if (EG.nextTempString == "" || EG.nextTempString == " ")
                    {
                        EG.nextTempString = EG.Reader.ReadLine();
                        if (EG.nextTempString == null)
                        {
                            EG.NextCharSet = null; return;
                        }
                    }
                    if (EG.nextTempString == null)
                    {
                        EG.NextCharSet = null; return;
                    }
                }

                EG.NextCharSet = EG.nextTempString.Replace(bunkatumoji, "@").Split('@');

                // Drops leading empty tokens, along with any single-space tokens after the first,
                // until the first token is non-empty or only one remains. Example: "  Frame Bone
                // {" splits to ["", "", "Frame", "Bone", "{"], and two passes leave ["Frame",
                // "Bone", "{"].
                while (EG.NextCharSet[0]=="@"||EG.NextCharSet[0]==""||(EG.NextCharSet[0]==" "))
                {
                    if (EG.NextCharSet.GetLength(0) == 1)
                    {
                        break;
                    }
                    List<string> workdata = new List<string>();
                    for (int i = 0; i < EG.NextCharSet.GetLength(0) - 1; i++)
                    {
                        if (EG.NextCharSet[i + 1] != " ")
                        {
                            workdata.Add(EG.NextCharSet[i + 1]);
                        }
                    }
                    EG.NextCharSet = new string[workdata.Count];
                    for (int i = 0; i < workdata.Count; i++)
                    {
                        EG.NextCharSet[i] = workdata[i];

                    }

                }
                // The body runs once, so each call reads exactly one non-blank line.
                break;

            } while (true);

        }

        //そのアニメーションセットの各名前のアニメーションデータとフレームを関連付けて
        //スキンウェイツもセットアップ
        public static void SetAnimNumber(List<string> animname)
        {
            // FrameNumber[j] gets the index in FrameName of the frame named animname[j], and
            // AnimationNumber[j] gets its index in SkinWeightsName; entries with no match keep the
            // zero they were allocated with. Example: FrameName ["Root", "Arm"] with animname
            // ["Arm"] gives FrameNumber[0] = 1. animname must not be longer than the arrays made
            // by SetAnimNumber().
            for (int i = 0; i < EG.FrameName.Count; i++)
            {
                for (int j = 0; j < animname.Count; j++)
                {
                    if (FrameName[i] == animname[j])
                    {
                        FrameNumber[j] = i;
                        break;
                    }
                }
            }


            for (int i = 0; i < EG.SkinWeightsName.Count; i++)
            {
                for (int j = 0; j < animname.Count; j++)
                {
                    if (SkinWeightsName[i] == animname[j])
                    {
                        AnimationNumber[j] = i;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Keeps a Mesh block's lines as raw text for rewriting, with SkinWeights blocks taken out
        /// and loaded separately.
        /// </summary>
        public class MESHDATA
        {
            public bool isSkinned;

            public List<string> Mojidata;

            public int NumVert;

            /// <summary>
            /// The current line must be the Mesh header, whose fourth token is its level kaisou,
            /// and the first token of the next line gives NumVert. Lines are collected until a "}"
            /// line whose second token equals kaisou; that line is added and one more advance
            /// follows, so CharSet ends on the line after the mesh.
            /// </summary>
            public void Load()
            {
                int kaisou = int.Parse(EG.CharSet[3]);
                this.NumVert = int.Parse(EG.NextCharSet[0]);


                this.Mojidata = new List<string>();
                bool canaddmojidata = true;
                int n = 0;
                do
                {
                    // canaddmojidata is false only right after a SkinWeights block, whose closing
                    // line is then current and must not be kept.
                    if (canaddmojidata) this.Mojidata.Add(EG.tempString);
                   

                    EG.GetNextLineCharSet(" ");
                    canaddmojidata = true;
                    if (EG.CharSet[0] == "}")
                    {
                        // Closing lines carry a level as second token; a "}" with another level
                        // belongs to a nested block and is kept like any other line.
                        if (int.Parse(EG.CharSet[1]) == kaisou)
                        {
                            this.Mojidata.Add(EG.tempString);
                            EG.GetNextLineCharSet(" ");
                            
                            break;
                        }
                    }



                    else if (EG.CharSet[0]=="SkinWeights")
                    {
                        // Moves onto the line after the SkinWeights header; the vertex count is on
                        // the line after that, so it is read from NextCharSet.
                        EG.GetNextLineCharSet(" ");
                        //一つも頂点がない場合
                        if (int.Parse(EG.NextCharSet[0]) == 0)
                        {
                            EG.SkinWeight_OffsetMat.Add("");
                            EG.numDisableSkinWeights++;

                            // An empty block is a count line, an offset-matrix line and a closing
                            // line, so three advances end on its closing line.
                            for (int i = 0; i < 3; i++)
                            {
                                EG.GetNextLineCharSet(" ");
                            }
                            canaddmojidata = false;
                        }
                        else
                        {
                            //初仕込みの時
                            EG.SWeightsBefore[n]=new SkinWeightsBeforeCalc();
                            // The name is the token on the line after the header; n counts every
                            // SkinWeights block, so empty blocks also use up a slot.
                            EG.SWeightsBefore[n].Load(EG.CharSet[0], n);
                            canaddmojidata = false;
                        }

                        n++;
                       
                    }




                    // Set on every pass that does not end the mesh, whether or not a SkinWeights
                    // block was seen.
                    this.isSkinned = true;

                } while (true);

            }

            /// <summary>
            /// Writes a "SkinnedMesh" or "Mesh" marker line, then the stored lines. When
            /// EG.IsSkinnedMesh is set, the converted weights in EG.SW are written just before the
            /// last stored line, the mesh's closing line, so they sit inside the block.
            /// </summary>
            public void WriteMeshData(bool isskinned)
            {

                if (isskinned) EG.Writer.WriteLine("SkinnedMesh");
                else EG.Writer.WriteLine("Mesh");
                for (int i = 0; i < Mojidata.Count; i++)
                {
                    if ((i == Mojidata.Count - 1) && (EG.IsSkinnedMesh))
                    {
                        //スキンウェイツをコンバートしちゃったモデルの出力
                        EG.SW.WriteAfterCalc();
                      
                    }
                    EG.Writer.WriteLine(this.Mojidata[i]);
                }

            }


        }



        public class KeyData
        {
            public Vector4[] RotateKey;
            public Vector3[] ScaleKey;
            public Vector3[] TransKey;
        }



        /// <summary>
        /// One SkinWeights block as read; Vert and Weights are parallel, so Weights[i] belongs to
        /// vertex Vert[i].
        /// </summary>
        public class SkinWeightsBeforeCalc
        {
   
            public string Name;

            public int[] Vert;
            public float[] Weights;

            //スキンウェイツの順番に変えるためにスキンウェイツだけ抽出
            public void Load(string name, int skinweightsnum)
            {
                // Expects CharSet on the name line. It reads a count line, that many vertex-index
                // lines and that many weight lines, stores the raw offset-matrix line, then steps
                // onto the closing line and leaves CharSet there.
                this.Name = name;

                EG.GetNextLineCharSet(" ");

                int num = int.Parse(EG.CharSet[0]);
                this.Vert = new int[num];
                this.Weights = new float[num];


                for (int i = 0; i < num; i++)
                {
                    EG.GetNextLineCharSet(" ");
                    this.Vert[i] = int.Parse(EG.CharSet[0]);
                }

                for (int i = 0; i < num; i++)
                {
                    EG.GetNextLineCharSet(" ");
                    this.Weights[i] = float.Parse(EG.CharSet[0]);
                }

                EG.GetNextLineCharSet(" ");
                // Appending here keeps SkinWeight_OffsetMat in block order, matching the slot
                // numbers in SWeightsBefore.
                EG.SkinWeight_OffsetMat.Add(EG.tempString);

                EG.GetNextLineCharSet(" ");

            }
        }

        /// <summary>
        /// Per-vertex skinning result: an Index value and three blend weights for each of numvert
        /// vertices.
        /// </summary>
        public class SkinWeightsAfterCalc
        {
            public long[] Index;
            public float[,] Blend;
            public int[] Count;

            public SkinWeightsAfterCalc(int numvert)
            {
                this.Index = new long[numvert];
                this.Blend = new float[numvert, 3];

                this.Count = new int[numvert];

                //数字がないものもあるから
                for (int i = 0; i < numvert; i++)
                {
                    this.Count[i] = 0;
                    this.Index[i] = 0;
                    this.Blend[i, 0] = 0;
                    this.Blend[i, 1] = 0;
                    this.Blend[i, 2] = 0;

                }
            }
            /// <summary>
            /// Writes the instance held in EG.SW as "SkinWeight", "{", then four runs of one line
            /// per vertex: every Index in hexadecimal (255 becomes "ff"), then all first weights,
            /// all second weights and all third weights, and finally "}".
            /// </summary>
            public void WriteAfterCalc()
            {
                EG.Writer.WriteLine("SkinWeight");
                EG.Writer.WriteLine("{");
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    EG.Writer.WriteLine(Convert.ToString(EG.SW.Index[i], 16));
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[i, 0].ToString());
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[i, 1].ToString());
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[i,2].ToString());
                }
                EG.Writer.WriteLine("}");
            }

        }

      /// <summary>
      /// Stores three raw lines starting at the current header: the header, the matrix values and
      /// the closing brace; Mojidata[1] is the values line that WriteBoneFrame copies out.
      /// </summary>
      public class TRANSFORMATIONMATRIX
            {



               public List<string> Mojidata;

                public void Load()
                {

                    this.Mojidata = new List<string>();

                    this.Mojidata.Add(EG.tempString);
                    EG.GetNextLineCharSet(" ");
                    this.Mojidata.Add(EG.tempString);
                    EG.GetNextLineCharSet(" ");

                    // A missing brace is reported through MsgBox.Show but loading carries on, and
                    // CharSet is left on the third line for the caller to advance past.
                    if (EG.CharSet[0] != "}")
                    {
                        MsgBox.Show("TransformationMatrixで}がありません");
                    }

                    this.Mojidata.Add(EG.tempString);

                }


            }

        


        /// <summary>
        /// One node of the frame tree: childframe is the first nested frame and sibframe the next
        /// frame at the same level, so a parent's further children hang off its first child's
        /// sibling chain.
        /// </summary>
        public class FRAMEDATA
        {
            public int kaisou;
            public string framename = "";
            public bool mesh;
            public bool Bone;

            public TRANSFORMATIONMATRIX transmat;

            public MESHDATA meshdata;

            
            public FRAMEDATA sibframe;
            public FRAMEDATA childframe;


            List<string> Mojidata;



            /// <summary>
            /// The current line must be the frame header, with the name as second token and the
            /// level kaisou as fourth. Load reads the transform, an optional Mesh and an optional
            /// first child, then the frame's own closing line, then recurses into a following
            /// sibling.
            /// </summary>
            public void Load()
            {
                this.framename = EG.CharSet[1]; this.kaisou = int.Parse(EG.CharSet[3]);

     

                this.Mojidata = new List<string>();
                this.Mojidata.Add(EG.tempString);

                EG.GetNextLineCharSet(" ");
                if (EG.CharSet[0] != "FrameTransformMatrix")
                {
                    MsgBox.Show("FrameTransformationMatrixがありません。異常です:" + this.framename);
                }


                this.transmat = new TRANSFORMATIONMATRIX();
                this.transmat.Load();



                EG.GetNextLineCharSet(" ");

                if (EG.CharSet[0] == "Mesh")
                {
                    this.mesh = true;
                    EG.MeshData = new MESHDATA();
                    // The mesh goes into EG.MeshData, not onto this frame; only the mesh flag
                    // stays here.
                    EG.MeshData.Load();
                }

                // Tested after the mesh check because MESHDATA.Load leaves CharSet on the line
                // after the mesh, which may be a child Frame.
                if (EG.CharSet[0] == "Frame")
                {
                    this.childframe = new FRAMEDATA();
                    this.childframe.Load();
                }




                //全体がm_tFrameのFrameが終わったとき
                if (EG.CharSet[0] == "}" && int.Parse(EG.CharSet[1]) == this.kaisou)
                {
                    this.Mojidata.Add(EG.tempString);
                    // A third token "f" stops here without advancing, so no sibling is read and
                    // CharSet stays on this closing line.
                    if (EG.CharSet[2] == "f")
                    {
                        EG.IsAnim = false;
                        return;
                    }
                    else
                        EG.GetNextLineCharSet(" ");
                }
                else
                {
                        // A mismatched closing line is reported, and loading still goes on to the
                        // sibling check.
                        MsgBox.Show("Frameの終了時の宣言が異常です:" + this.framename);
                }



                // A Frame right after the closing line is a sibling at this level, and recursion
                // continues along the chain.
                if (EG.CharSet[0] == "Frame")
                {
                    this.sibframe = new FRAMEDATA();
                    this.sibframe.Load();
                }


            }

            //ボーンフレーム書き込み

            public void WriteBoneFrame()
            {
                // n is the frame's index in FrameName and m its index in SkinWeightsName, each
                // left at 0 when the name is absent. FrameType[n] picks the output: ANIMATION
                // writes the matrix line, BONE also writes its skin-weight slot number (-1 if
                // unknown) and SkinWeight_OffsetMat[m], and any other type writes nothing.
                int n = 0;//Frameの書く場所
                int m = 0;//Skin_Offsetの場所
                for (int i = 0; i < EG.FrameName.Count; i++)
                {
                    if (this.framename == EG.FrameName[i])
                    {
                        n = i;
                        break;
                    }
                }
                for (int i = 0; i < EG.SkinWeightsName.Count; i++)
                {
                    if (this.framename == EG.SkinWeightsName[i])
                    {
                        m = i;
                        break;
                    }
                }

                switch (EG.FrameType[n])
                {
                    case "ANIMATION":
                        EG.Writer.WriteLine("ANIMATION {");
                        EG.Writer.WriteLine(this.transmat.Mojidata[1]);
                        break;
                    case "BONE":
                        int num = EG.GetSkinWeightsNumber(this.framename);
                        EG.Writer.WriteLine("BONE { " + num.ToString());
                        EG.Writer.WriteLine(this.transmat.Mojidata[1]);
                        // m comes from SkinWeightsName while SkinWeight_OffsetMat is in block
                        // order, so the two must share an order for the matching matrix to be
                        // written.
                        EG.Writer.WriteLine(EG.SkinWeight_OffsetMat[m]);
                        break;

                }

               
                // Children are written before the closing brace so they nest inside this frame's
                // block; siblings follow after it at the same level.
                if (this.childframe != null) this.childframe.WriteBoneFrame();
                if ((EG.FrameType[n] == "ANIMATION" || EG.FrameType[n] == "BONE"))
                                EG.Writer.WriteLine("}");



                // When Bone is set, the frame's raw closing line from the input is written as
                // well.
                if (this.Bone) EG.Writer.WriteLine(this.Mojidata[this.Mojidata.Count - 1]);

                if (this.sibframe != null) this.sibframe.WriteBoneFrame();
            }

        }
    }


}
