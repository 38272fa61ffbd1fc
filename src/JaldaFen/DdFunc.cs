/*
 * Static helpers shared across the game: random numbers from one lazily created Random, searches
 * and insertion sorts over int lists, digit counting, distance and on-screen tests, matrix
 * scaling, and a family of End overloads that shut down textures, buttons, gauges, text drawers,
 * keys and effects. The methods do not call one another, and the only state they share is Rand,
 * which GetRandomNum and GetRandomTrue create on first use. The sorting helpers build new lists
 * and leave their inputs unchanged, while DeleteDuplicatedNumFromList empties its argument. The
 * End overloads call End on each non-null item, and most of the collection overloads also null out
 * the slots so the collection stops holding the objects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace JaldaFen {
    /// <summary>
    /// C#とXNAで便利なAPIを作りたい
    /// </summary>
    public class DdFunc {

        //使用する変数
        static private Random Rand;

        //delegate
        public delegate void Func(int data);

        /// <summary>
        /// 降順か昇順かを定義する色んなクラスのSortに使用するenum
        /// </summary>
        public enum SORT_TYPE {
            /// <summary>
            /// RISING puts the smallest value first and DECREASING puts the largest first in
            /// ListSort and ObjectSort; any other value falls to their default branch.
            /// </summary>
            RISING=0,
            DECREASING,
        }

        /// <summary>
        /// 指定したレンジに入ってるランダムな値を返す
        /// min以上max未満の値が返されます。
        /// </summary>
        /// <param name="min">最小値を指定して下さい。</param>
        /// <param name="max">最大値を指定して下さい。この数字は含まれませんので注意してください。</param>
        /// <returns></returns>
        static public int GetRandomNum(int min, int max) {
            //nullなら初期化する
            if(Rand == null) {
                // Rand is created on the first call to either random helper, so both draw from one
                // sequence. Rand.Next(min, max) then returns min when min equals max and throws
                // ArgumentOutOfRangeException when min is greater than max.
                Rand = new Random();
            }
            
            //臨時で返す値を更新取得
            return Rand.Next(min, max);
        }

        /// <summary>
        /// 指定したパーセンテージでtrueと判定を返す関数
        /// </summary>
        /// <param name="Rate">パーセンテージでランダムな値を返す値を指定してください。10 → 10%でTrueを返す。</param>
        /// <returns></returns>
        static public bool GetRandomTrue(int rate) {
            //nullなら初期化する
            if (Rand == null) {
                // This shares the same lazily created Rand as GetRandomNum, so whichever helper
                // runs first creates it.
                Rand = new Random();
            }

            //指定されたrateにあったらtrue
            if (Rand.Next(0, 100) < rate) {
                // Next(0, 100) yields 0 to 99, so rate counts hits out of 100: rate 10 is true for
                // draws 0 to 9. A rate of 0 or below never returns true, and a rate of 100 or
                // above always does.
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// 配列に指定した数字があるか検索し、なければ-1をあれば何番目にあったかを返します。
        /// </summary>
        /// <param name="num"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        static public int IsExistNumInAllay(int num,List<int> list) {
            // The scan runs from the front, so with duplicates the lowest index wins: 4 in [7,4,4]
            // returns 1. An empty list returns -1 without entering the loop.
            for(int i = 0; i < list.Count; i ++) {
                if(list[i] == num) {
                    return i; //見つけたらreturn
                }
            }
            return -1; //見つからなかったら-1
        }

        /// <summary>
        /// listの中に-は含まないで何桁の数字が入っているか計算する関数
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        static public int CalcDigits(int num) {
            //0は1桁
            if (num == 0) {
                // Zero is handled separately because Log10(0) is negative infinity. Other values
                // give floor(log10(|num|)) + 1: -345 gives log10 345 ≈ 2.54, truncated to 2, plus
                // 1 = 3, so the sign is ignored. Math.Abs throws OverflowException for
                // int.MinValue.
                return 1;
            }
            //\(常用対数(絶対値あたい)+1)
            return (int)Math.Log10(Math.Abs(num)) + 1;
        }

        /// <summary>
        /// 配列の値をソートしてリストで返す関数
        /// </summary>
        /// <param name="list"></param>
        static public List<int> ListSort(List<int> list,DdFunc.SORT_TYPE type) {
            // The result is a new list built by insertion, so the input list is never modified and
            // the cost grows with the square of the count.
            List<int> out_list = new List<int>();

            // An unknown type shows a message box and returns the still empty out_list.
            switch (type) {
                //昇順
                case SORT_TYPE.RISING:
                    for(int i = 0; i < list.Count;i ++) {
                        if(i == 0) {
                            // The first value seeds out_list, so the inner loop below always has
                            // at least one element to compare against.
                            out_list.Add(list[0]);
                            continue;
                        }
                        // Each value goes before the first element that is strictly greater, or is
                        // appended when none is. Equal values therefore land after earlier equals
                        // and keep their input order. For example, [3,1,2] becomes [3], then
                        // [1,3], then [1,2,3].
                        for(int num = 0; num < out_list.Count;num ++) {
                            //listの値がout_listより大きかったら（小さかったら）入れる。
                            if(out_list[num] > list[i]) {
                                out_list.Insert(num,list[i]);
                                break;
                            }else if(num == out_list.Count - 1) {
                                out_list.Add(list[i]);
                                break;
                            }
                        }
                    }
                    break;

                //降順
                case SORT_TYPE.DECREASING:
                    for (int i = 0; i < list.Count; i++) {
                        if (i == 0) {
                            out_list.Add(list[0]);
                            continue;
                        }
                        for (int num = 0; num < out_list.Count; num++) {
                            //listの値がout_listより大きかったら（小さかったら）入れる。
                            if (out_list[num] < list[i]) {
                                out_list.Insert(num, list[i]);
                                break;
                            }
                            else if (num == out_list.Count - 1) {
                                out_list.Add(list[i]);
                                break;
                            }
                        }
                    }
                    break;

                default:
                    // Both sort branches are skipped here, so the caller receives an empty list.
                    MsgBox.Show("ソートタイプが対応していません");
                    break;
            }

            return out_list;

        }

        /// <summary>
        /// 配列の値をソートしてリストで返す関数
        /// 同時にその配列だったオブジェクトの配列もソートします。
        /// </summary>
        /// <param name="list"></param>
        static public List<int> ObjectSort(out List<object> objlist_out,List<object> objlist, List<int> list, DdFunc.SORT_TYPE type) {
            // objlist must have at least list.Count entries, with objlist[i] belonging to list[i].
            // Entries past list.Count are ignored. With an empty list, both outputs come back
            // empty and objlist is not read.
            objlist_out = new List<object>();
            List<int> num_list_out = new List<int>();

            switch (type) {
                //昇順
                case SORT_TYPE.RISING:
                    for (int i = 0; i < list.Count; i++) {
                        if (i == 0) {
                            num_list_out.Add(list[0]);
                            objlist_out.Add(objlist[0]);
                            continue;
                        }
                        for (int num = 0; num < num_list_out.Count; num++) {
                            //listの値がout_listより大きかったら（小さかったら）入れる。
                            if (num_list_out[num] > list[i]) {
                                num_list_out.Insert(num, list[i]);
                                // The object is inserted at the same index as its number, so
                                // objlist_out[k] stays paired with the returned list's element k
                                // after every insertion.
                                objlist_out.Insert(num,objlist[i]);
                                break;
                            }
                            else if (num == num_list_out.Count - 1) {
                                num_list_out.Add(list[i]);
                                objlist_out.Add(objlist[i]);
                                break;
                            }
                        }
                    }
                    break;

                //降順
                case SORT_TYPE.DECREASING:
                    for (int i = 0; i < list.Count; i++) {
                        if (i == 0) {
                            num_list_out.Add(list[0]);
                            objlist_out.Add(objlist[0]);
                            continue;
                        }
                        for (int num = 0; num < num_list_out.Count; num++) {
                            //listの値がout_listより大きかったら（小さかったら）入れる。
                            if (num_list_out[num] < list[i]) {
                                // The descending branch keeps the same pairing, inserting the
                                // number and its object at one shared index.
                                num_list_out.Insert(num, list[i]);
                                objlist_out.Insert(num, objlist[i]);
                                break;
                            }
                            else if (num == num_list_out.Count - 1) {
                                num_list_out.Add(list[i]);
                                objlist_out.Add(objlist[i]);
                                break;
                            }
                        }
                    }
                    break;

                default:
                    // For an unsupported type, objlist_out and the returned list are both empty.
                    MsgBox.Show("ソートタイプが対応していません");
                    break;
            }

            return num_list_out;

        }

        /// <summary>
        /// リストから重複した値を取り除いたリストを返す関数
        /// 引数のリストは空になります。
        /// </summary>
        /// <param name="list"></param>
        static public List<int> DeleteDuplicatedNumFromList(List<int> list) {
            // Only the first occurrence of each value is kept, in input order: [2,5,2,7,5] gives
            // [2,5,7]. Each value is checked against everything kept so far.
            List<int> out_list = new List<int>();

            //同じ値が含まれてない場合は追加する
            for(int i = 0; i < list.Count;i ++) {
                bool add_out = true;
                //同じ値があるかチェック
                for(int j = 0; j < out_list.Count;j ++) {
                    //あったら
                    if(list[i] == out_list[j]) {
                        add_out = false;
                        break;
                    }
                }
                //なかったらadd_outに結果が入ってるので追加
                if (add_out) {
                    out_list.Add(list[i]);
                }
            }

            //引数listの中身を削除
            list.Clear();

            // The caller's list is emptied just before this return, so the returned list is the
            // only one left holding the values.
            return out_list;
        }


        /// <summary>
        /// 配列の順番を返す関数
        /// exceptnumは無視される順番
        /// その順番になくなる順番はとても根大きい値である。
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        static public int[] GetOrderArray(int[] list, int exceptnum) {
            // Each slot receives the count of other entries strictly greater than it, so 0 marks
            // the largest and ties share a rank. Entries equal to exceptnum get 10000 instead, yet
            // they still count when ranking the others. For example, [5,9,5,1] with exceptnum 9
            // gives [1,10000,1,3].
            int[] arraylist = new int[list.Length];
            for (int i = 0; i < list.Length;i ++) {
                int num = 0;
                if (list[i] == exceptnum) {
                    arraylist[i] = 10000;
                }
                else {
                    for (int j = 0; j < list.Length; j++) {
                        if (i != j) {
                            if (list[i] < list[j]) {
                                num++;
                            }
                        }
                    }
                    arraylist[i] = num;
                }
            }
            return arraylist;
        }

        /// <summary>
        /// リストの中で一番数が小さいその番号を返す
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        static public int GetSmallestNumInAllay(int[] list) {
            // This returns the index of the smallest value. The strict comparison keeps the
            // earliest index on ties. An empty array returns 0 without any element being read.
            int min = 0;
            for(int i = 0; i < list.Length; i++) {
                if(list[i] < list[min]) {
                    min = i;
                }
            }
            return min;
        }

        /// <summary>
        /// リストの中で一番数が大きいその番号を返す
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        static public int GetBiggestNumInAllay(int[] list) {
            // This works the same way for the largest value: the earliest index wins ties, and an
            // empty array returns 0.
            int biggest = 0;
            for (int i = 0; i < list.Length; i++) {
                if (list[i] > list[biggest]) {
                    biggest = i;
                }
            }
            return biggest;
        }

        /// <summary>
        /// XNAとP2の座標間距離を求める
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        static public float GetDistance(Vector2 v1,Vector2 v2) {
            // This is the Euclidean distance, with differences taken in float. For example, (0,0)
            // and (3,4) give 5.
            return (float)Math.Sqrt((v1.X - v2.X) * (v1.X - v2.X) + (v1.Y - v2.Y) * (v1.Y - v2.Y));
        }

        /// <summary>
        /// P2の座標間距離を求める
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        static public float GetDistance(int p1_x, int p1_y,int p2_x,int p2_y) {
            // The sum of squares is formed in int arithmetic and only then converted. The
            // coordinate differences must therefore be small enough for that sum to fit in an int.
            return (float)Math.Sqrt((float)((p1_x - p2_x) * (p1_x - p2_x) + (p1_y - p2_y) * (p1_y - p2_y)));
        }


        /// <summary>
        /// The object is treated as a square extending size_from_point on every side of the point.
        /// The method returns false only when that square lies wholly outside
        /// 0..GV.G_Main.Window_Width or 0..Window_Height, and touching an edge still counts as
        /// inside. For example, with width 800, x 810 and size 20, 790 ≤ 800, so the result is
        /// true.
        /// </summary>
        static public bool IsObjectInScreen(Point tar_po, int size_from_point) {
            //描画範囲指定
            #region
            if (tar_po.X + size_from_point < 0 || GV.G_Main.Window_Width < tar_po.X - size_from_point) {
                return false;
            }
            if (tar_po.Y + size_from_point < 0 || GV.G_Main.Window_Height < tar_po.Y - size_from_point) {
                return false;
            }
            #endregion

            return true;
        }


        /// <summary>
        /// This is the same test as the Point overload, with the coordinates passed separately.
        /// </summary>
        static public bool IsObjectInScreen(int x, int y, int size_from_point) {
            //描画範囲指定
            #region
            if (x + size_from_point < 0 || GV.G_Main.Window_Width < x - size_from_point) {
                return false;
            }
            if (y + size_from_point < 0 || GV.G_Main.Window_Height < y - size_from_point) {
                return false;
            }
            #endregion

            return true;
        }


        /// <summary>
        /// マトリクス乗算
        /// </summary>
        /// <param name="mat">基の行列</param>
        /// <param name="f">かける数</param>
        /// <returns></returns>
        static public Matrix MatrixMultiplyWithFloat(Matrix mat,float f) {
            // All sixteen fields are assigned before outmat is returned, which C# requires for an
            // uninitialized struct local. M44 and the translation row are scaled too, so Identity
            // times 2 has 2 in all four diagonal entries.
            Matrix outmat;
            outmat.M11 = mat.M11 * f;
            outmat.M12 = mat.M12 * f;
            outmat.M13 = mat.M13 * f;
            outmat.M14 = mat.M14 * f;
            outmat.M21 = mat.M21 * f;
            outmat.M22 = mat.M22 * f;
            outmat.M23 = mat.M23 * f;
            outmat.M24 = mat.M24 * f;
            outmat.M31 = mat.M31 * f;
            outmat.M32 = mat.M32 * f;
            outmat.M33 = mat.M33 * f;
            outmat.M34 = mat.M34 * f;
            outmat.M41 = mat.M41 * f;
            outmat.M42 = mat.M42 * f;
            outmat.M43 = mat.M43 * f;
            outmat.M44 = mat.M44 * f;
            return outmat;
        }


        /// <summary>
        /// 深度の計算方法変更用の計算式を検証するための関数。現在は色をそのまま返す
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        static public Color ChangeColorV(Color col) {
            // The colour is returned unchanged.
            return col;
        }

        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(Tex2D tex) {
            // A null texture is skipped; otherwise its End runs once.
            if(tex != null) {
                tex.End();
                tex = null;
            }
        }


        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(Tex2DList texlist) {
            if (texlist != null) {
                texlist.End();
                texlist = null;
            }
        }

        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(Tex2DList[] texlist) {
            // Each non-null element is ended and its slot is set to null. The array keeps its
            // length, with every slot empty afterwards.
            if (texlist != null) {
                for (int Ddi = 0; Ddi < texlist.Length; Ddi++) {
                    if (texlist[Ddi] != null) {
                        texlist[Ddi].End();
                        texlist[Ddi] = null;
                    }
                }
                texlist = null;
            }
        }

        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(List<Tex2DList> texlist) {
            if (texlist != null) {
                for (int Ddi = 0; Ddi < texlist.Count; Ddi++) {
                    if (texlist[Ddi] != null) {
                        texlist[Ddi].End();
                        texlist[Ddi] = null;
                    }
                }
                // After every element is ended and nulled, Clear leaves the caller's list with
                // Count 0.
                texlist.Clear();
                texlist = null;
            }
        }

        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(Tex2D[] tex) {
            if(tex != null) {
                for(int Ddi = 0; Ddi < tex.Length; Ddi++) {
                    if(tex[Ddi] != null) {
                        tex[Ddi].End();
                        tex[Ddi] = null;
                    }
                }
                tex = null;
            }
        }

        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(List<Tex2D> tex) {
            if (tex != null) {
                for (int Ddi = 0; Ddi < tex.Count; Ddi++) {
                        // Elements are not null-checked here, so each one must be non-null. This
                        // list also keeps its entries, since nothing is nulled or cleared.
                        tex[Ddi].End();
                }
                tex = null;
            }
        }


        /// <summary>
        /// texの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(List<List<Tex2D>> tex) {
            // Inner lists keep their length with null slots, and neither the inner lists nor the
            // outer list is cleared.
            if (tex != null) {
                for(int Ddi = 0; Ddi < tex.Count; Ddi++) {
                    if(tex[Ddi] != null) {
                        for(int Ddj = 0; Ddj < tex[Ddi].Count; Ddj++) {
                            if(tex[Ddi][Ddj] != null) {
                                tex[Ddi][Ddj].End();
                                tex[Ddi][Ddj] = null;
                            }
                        }
                    }
                }
                tex = null;
            }
        }

        /// <summary>
        /// buttonの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(DdButton button) {
            // A null button is skipped; otherwise its End runs once.
            if (button != null) {
                button.End();
                button = null;
            }
        }


        static public void End(List<DdButton> buttonlist) {
            if (buttonlist != null) {
                for (int Ddi = 0; Ddi < buttonlist.Count; Ddi++) {
                    if (buttonlist[Ddi] != null) {
                        buttonlist[Ddi].End();
                        buttonlist[Ddi] = null;
                    }
                }
                // Every non-null button is ended and nulled before Clear empties the list.
                buttonlist.Clear();
                buttonlist = null;
            }
        }

        /// <summary>
        /// Only buttons in the inner lists are ended and nulled. The inner lists keep their length,
        /// and only the outer list is cleared at the end.
        /// </summary>
        static public void End(List<List<DdButton>> buttonlist) {
            if (buttonlist != null) {
                for (int Ddi = 0; Ddi < buttonlist.Count; Ddi++) {
                    if (buttonlist[Ddi] != null) {
                        for(int Ddj = 0; Ddj < buttonlist[Ddi].Count; Ddj++) {
                            if(buttonlist[Ddi][Ddj] != null) {
                                buttonlist[Ddi][Ddj].End();
                                buttonlist[Ddi][Ddj] = null;
                            }
                        }
                    }
                }
                buttonlist.Clear();
                buttonlist = null;
            }
        }

        static public void End(DdButton[] buttonlist) {
            if (buttonlist != null) {
                for (int Ddi = 0; Ddi < buttonlist.Length; Ddi++) {
                    if (buttonlist[Ddi] != null) {
                        buttonlist[Ddi].End();
                        buttonlist[Ddi] = null;
                    }
                }
                buttonlist = null;
            }
        }

        /// <summary>
        /// The rows come from GetLength(0) and the columns from GetLength(1). Cells are not
        /// null-checked, so every cell must hold a button.
        /// </summary>
        static public void End(DdButton[,] buttonlist) {
            if (buttonlist != null) {
                for(int i = 0; i < buttonlist.GetLength(0); i++) {
                    for(int j = 0; j < buttonlist.GetLength(1); j++) {
                        buttonlist[i, j].End();
                        buttonlist[i, j] = null;
                    }
                }
                buttonlist = null;
            }
        }

        /// <summary>
        /// Gageの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(DdGage gage) {
            if (gage != null) {
                gage.End();
                gage = null;
            }
        }

        /// <summary>
        /// Gageの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(List<DdGage> gagelist) {
            // Slots are nulled but the list is not cleared, so its Count stays the same.
            if (gagelist != null) {
                for (int Ddi = 0; Ddi < gagelist.Count; Ddi++) {
                    if (gagelist[Ddi] != null) {
                        gagelist[Ddi].End();
                        gagelist[Ddi] = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// DdOrgTextDrawの終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(DdOrgTextDraw td) {
            if (td != null) {
                td.End();
                td = null;
            }
        }

        /// <summary>
        /// DdOrgTextDraw配列の終了処理
        /// </summary>
        /// <param name="sp"></param>
        static public void End(DdOrgTextDraw[] td) {
            // Each non-null element is ended and its slot nulled, and the array keeps its length.
            if (td != null) {
                for (int Ddi = 0; Ddi < td.Length; Ddi++) {
                    if (td[Ddi] != null) {
                        td[Ddi].End();
                        td[Ddi] = null;
                    }
                }
            }
        }

        /// <summary>
        /// DdKeyの終了処理
        /// </summary>
        /// <param name="key"></param>
        static public void End(DdKey key) { 
            // DdKey.End empties its time and value lists, so the key needs new SetKey calls before
            // GetData.
            if(key != null) {
                key.End();
            }
            key = null;
        }

        static public void End(Effect ef) {
            if(ef != null) {
                // Effect is an XNA graphics resource, so it is released through Dispose rather
                // than an End method.
                ef.Dispose();
            }
            ef = null;
        }

    }
}
