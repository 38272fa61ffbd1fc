/*
 * Builds a first-child/next-sibling tree of frames by recursive descent over tokens read from a
 * DdSR stream, and tears it down the same way. Load takes the frame kind from the first token,
 * then reads an index and one or two 16-value matrices through LoadMatrix. It then peeks ahead to
 * decide whether to recurse into a child and afterwards into a sibling. Each peek is followed by
 * ReadString(-1), which the recursive Load relies on to read that same token again as its frame
 * kind. ModelInstance later writes CalcedMatTrans into these same nodes while walking the tree.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using MG = Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
	// AnimBone represents the frame hierarchy of a model file.
	public class AnimBone : IDisposable
    {
		public void Dispose()
		{
		}

        //##################################################
        /** <summary>読みだし</summary>
        //##################################################*/
        public void Load(DdSR sr)
        {
            // Only FrameWithMesh and Bone set a flag. Any other token shows a message, and the
            // frame is still parsed as a plain Frame, so parsing goes on.
            switch (sr.ReadString(1))
            {
                case "FrameWithMesh":
                    this.IsWithMesh = true;
                    break;
                case "Bone":
                    this.IsBone = true;
                    break;
                case "Frame":
                    break;
                default:
                    MsgBox.Show("Frame宣言が異常です:" + sr.ReadString(0));
                    break;
            }
            // The token after the kind is read and not used.
            sr.ReadString(1);
            // ModelInstance.CalcFrame uses MatTrans alone when this is -1 and otherwise indexes a
            // 12-entry bone array with it, so bone frames need a number from 0 to 11.
            this.BoneNum = sr.ReadInt(1);
            this.MatTrans = this.LoadMatrix(sr);
            // Only Bone frames carry an offset matrix in the stream; other kinds keep the identity
            // MatOffset from the field initializer.
            if (this.IsBone)
            {
                this.MatOffset = this.LoadMatrix(sr);
            }
            // A token other than } means a child frame block follows. After the child subtree
            // returns, the sibling check below runs.
            if (sr.ReadString(1) != "}")
            {
                sr.ReadString(-1);
                this.ChildBone = new AnimBone();
                this.ChildBone.Load(sr);
            }
            else
            {
                sr.ReadString(-1);
            }
            // The first token read is discarded. The second decides whether a sibling follows:
            // anything but END or } starts one. The load ends on the frame's own closing brace,
            // or on the last sibling's.
            sr.ReadString(1);
            string token = sr.ReadString(1);
            if (token != "END" && token != "}")
            {
                sr.ReadString(-1);
                this.SibBone = new AnimBone();
                this.SibBone.Load(sr);
            }
            else
            {
                sr.ReadString(-1);
            }
        }

        //##################################################
        /** <summary>行列のやりとり</summary>
        //##################################################*/
        public Matrix LoadMatrix(DdSR sr)
        {
            Matrix result = Matrix.Identity;
            // Reads one line of sixteen space-separated floats in row order, M11 through M44.
            // Fewer than sixteen words throws IndexOutOfRangeException, and doubled spaces yield
            // empty words that float.Parse rejects. InvariantCulture keeps '.' as the decimal
            // point in any locale.
            string[] words = sr.ReadString(1).Split(new char[]
				{
					' '
				});
            result.M11 = float.Parse(words[0], CultureInfo.InvariantCulture);
            result.M12 = float.Parse(words[1], CultureInfo.InvariantCulture);
            result.M13 = float.Parse(words[2], CultureInfo.InvariantCulture);
            result.M14 = float.Parse(words[3], CultureInfo.InvariantCulture);
            result.M21 = float.Parse(words[4], CultureInfo.InvariantCulture);
            result.M22 = float.Parse(words[5], CultureInfo.InvariantCulture);
            result.M23 = float.Parse(words[6], CultureInfo.InvariantCulture);
            result.M24 = float.Parse(words[7], CultureInfo.InvariantCulture);
            result.M31 = float.Parse(words[8], CultureInfo.InvariantCulture);
            result.M32 = float.Parse(words[9], CultureInfo.InvariantCulture);
            result.M33 = float.Parse(words[10], CultureInfo.InvariantCulture);
            result.M34 = float.Parse(words[11], CultureInfo.InvariantCulture);
            result.M41 = float.Parse(words[12], CultureInfo.InvariantCulture);
            result.M42 = float.Parse(words[13], CultureInfo.InvariantCulture);
            result.M43 = float.Parse(words[14], CultureInfo.InvariantCulture);
            result.M44 = float.Parse(words[15], CultureInfo.InvariantCulture);
            return result;
        }

        //##################################################
        /** <summary>消去</summary>
        //##################################################*/
        public void End()
		{
			// Ends the child subtree, then the sibling chain, then this node; recursion depth
			// grows with both tree depth and sibling chain length.
			if (this.ChildBone != null) {
				this.ChildBone.End();
			}
			if (this.SibBone != null) {
				this.SibBone.End();
			}
			this.Dispose();
		}

		//##################################################
		/** <summary>フレームで保存する用の行列</summary>
		//##################################################*/
		public Matrix MatOffset = Matrix.Identity;
		
		public bool IsBone;

		public bool IsWithMesh;

		/// <summary>
		/// Local transform from the stream; used as-is only for frames with BoneNum -1.
		/// </summary>
		public Matrix MatTrans;

		/// <summary>
		/// World-space result written by ModelInstance.CalcFrame and passed down as the children's
		/// base. Because the node belongs to the model, it holds whatever the last instance
		/// computed.
		/// </summary>
		public Matrix CalcedMatTrans;

		public int BoneNum;

		/// <summary>
		/// First child; its siblings hang off its SibBone.
		/// </summary>
		public AnimBone ChildBone;

		/// <summary>
		/// Next frame at the same level; in CalcFrame it shares this frame's parent base matrix.
		/// </summary>
		public AnimBone SibBone;
	}
}
