/*
 * Mirrors a model's AnimBone tree with a tree of instances, plays its motion and queues its draw
 * calls. Only the root instance holds ModelData, a MotionController and the 12-entry BoneMatrix;
 * child and sibling instances carry their BoneNum and per-instance state. Render advances the
 * motion time, and CalcFrame walks the model's frames, writing world matrices into the shared
 * AnimBone nodes and skin matrices into the root's BoneMatrix. RenderFrame then queues one
 * DrawCall per mesh frame. When that call runs, RenderParam.Render comes back to
 * RenderForRenderParam, which sets shader parameters and draws the mesh.
 */
using System;
using Microsoft.Xna.Framework;
using MG = Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
	// 描画時の最小限の情報です。
	// 但し、'AnimBone'インスタンスに対する参照は保つので、MGの'Device'のライフサイクル内で使用してください。
    public class ModelInstance : IDisposable
    {
		/// <summary>
		/// Root constructor: gives this instance the controller and bone array, then builds the
		/// child/sibling instance tree through InitInstance.
		/// </summary>
		public ModelInstance(C_object obj)
		{
			this.Mat = Matrix.Identity;
			this.EffectMat = Matrix.Identity;
			this.PosiVec = new Vector3(0, 0, 0);
			this.RoteVec = new Vector3(0, 0, 0);

			// ボーンの数を得られるように
			this.MController = new MotionController(obj.AnimSet);
			// Fixed at 12 entries, and CalcFrame indexes it by BoneNum, so bone numbers must stay
			// within 0 to 11.
			this.BoneMatrix = new Matrix[12];
			for (int i = 0; i < this.BoneMatrix.Length; i++)
			{
				this.BoneMatrix[i] = Matrix.Identity;
			}

			this.InitInstance(obj, null, true);
		}

		/// <summary>
		/// With isfirst false, as InitInstance passes it, no MController, BoneMatrix or ModelData
		/// is set, so Render, EffectAnimCalc and RenderForRenderParam belong on the root.
		/// </summary>
		public ModelInstance(C_object obj, AnimBone bone, bool isfirst)
		{
			this.Mat = Matrix.Identity;
			this.EffectMat = Matrix.Identity;
			this.PosiVec = new Vector3(0, 0, 0);
			this.RoteVec = new Vector3(0, 0, 0);
			this.InitInstance(obj, bone, isfirst);
		}

		//##################################################
		/** <summary>インスタンスが使用するテクスチャの記録/取得
		* <param>(I) テクスチャ番号</param></summary>
		//##################################################*/
		public void SetUseTextureNum(int texnum)
		{
			this.CurrentUseTexNum = texnum;
		}

		public int GetUseTextureNum()
		{
			return this.CurrentUseTexNum;
		}

		//##################################################
		/** <summary>アニメ変更時のキーデータ、タイムの保存
		* <param>(I)次のアニメの番号</param>
		* <param>(I)現在のアニメの番号</param> </summary>
		//##################################################*/
		public void SetChangeAnimParam(int nextanimnum, int curanimnum)
		{
			// Moves the current key and time into the Last fields and restarts at zero, then
			// repeats for the child and the sibling, so one call on the root reaches every
			// instance in the tree.
			this.CurrentUseAnimNum = nextanimnum;
			this.LastUseAnimNum = curanimnum;

			this.LastAnimKeyNum = this.CurrentAnimKeyNum;
			this.LastAnimTime = this.CurrentAnimTime;
			this.CurrentAnimKeyNum = 0;
			this.CurrentAnimTime = 0f;
			if (this.childInst != null)
			{
				this.childInst.SetChangeAnimParam(this.CurrentUseAnimNum, this.LastUseAnimNum);
			}
			if (this.sibInst != null)
			{
				this.sibInst.SetChangeAnimParam(this.CurrentUseAnimNum, this.LastUseAnimNum);
			}
		}

		//##################################################
		/** <summary>アルファの設定</summary>
		//##################################################*/
		public void SetAlpha(int alpha)
		{
			this.TexAlpha = (float)alpha;
		}

		//##################################################
		/** <summary>登録したキー番号を取得する</summary>
		//##################################################*/
		public int GetKeyNum()
		{
			return this.CurrentAnimKeyNum;
		}

		//##################################################
		/** <summary>カラーの設定</summary>
		//##################################################*/
		public void SetColor(int r, int g, int b)
		{
			// Each int is cast to byte, which keeps the low 8 bits: 256 becomes 0 and 300 becomes
			// 44. Alpha is left as it was.
			this.TexColor.R = (byte)r;
			this.TexColor.G = (byte)g;
			this.TexColor.B = (byte)b;
		}

		public void SetColor(Color color)
		{
			this.TexColor = color;
		}

		//##################################################
		/** <summary> インスタンスのアルファを徐々に下げる
		* <returns>0になったらTrueを、0じゃなかったらFalseを</returns></summary>
		//##################################################*/
		public bool SetAlphaToZero()
		{
			// Example: from 255 at 500 per unit of delta time, zero is reached after 0.51 units.
			// Once clamped at zero, each later call with positive delta returns true again.
			this.TexAlpha -= (float)GV.P_Timer.GetDeltaTime(true) * 500f;
			if (this.TexAlpha < 0f)
			{
				this.TexAlpha = 0f;
				return true;
			}

			return false;
		}

		//##################################################
		/** <summary>消すフラグをセットする
		* <param>消していい時にTrueを</param></summary>
		//##################################################*/
		public void SetDest(bool dest)
		{
			this.IsDest = dest;
		}

		//##################################################
		/** <summary>変更モデル、及びキーデータをリセット</summary>
		//##################################################*/
		public void ResetChangeAnimParam()
		{
			this.LastUseAnimNum = -1;
			this.MaxChangeTime = 10f;
			this.CurrentChangeTime = 0f;
			this.LastAnimKeyNum = 0;
			this.LastAnimTime = 0f;
			if (this.childInst != null)
			{
				this.childInst.ResetChangeAnimParam();
			}
			if (this.sibInst != null)
			{
				this.sibInst.ResetChangeAnimParam();
			}
		}

		//##################################################
		/** <summary>エフェクトアニメをセットする
		* <param>(I) Trueでループさせる</param></summary>
		//##################################################*/
		public void SetEffect(bool isloop)
		{
			// IsEffect 2 loops, 1 plays once and 0 is off; EffectAnimCalc clears 1 to 0 at the end
			// of a cycle.
			if (isloop)
			{
				this.IsEffect = 2;
				return;
			}
			this.IsEffect = 1;
		}

		//##################################################
		/** <summary>エフェクト用の行列を生成
		* <returns>エフェクト用行列</returns></summary>
		//##################################################*/
		public Matrix EffectAnimCalc()
		{
			// Returns identity when the model has no effect data or the effect is off.
			Matrix result = Matrix.Identity;

			if (this.ModelData.EffectData == null)
			{
				return result;
			}

			if (this.IsEffect == 0)
			{
				return result;
			}

			if (this.ModelData.AnimSet != null)
			{
				// With an animation set, time advances by speed times delta times 60; otherwise it
				// advances by a fixed EffectSpeed per call. Either way the EffectData index is
				// CurrentMotionSystemNumber, which starts at -1, so SetMotionSystem must run
				// first.
				this.EffectAnimTime += this.ModelData.AnimSet[this.CurrentUseAnimNum].AnimSpeed * (float)GV.P_Timer.GetDeltaTime(true) * 60f;
			}
			else
			{
				this.EffectAnimTime += this.ModelData.EffectData[this.CurrentMotionSystemNumber].EffectSpeed;
			}
			// Whole units advance the key, which wraps at 60. Example: time 0.7 plus 1.6 gives
			// 2.3, so the key moves by 2 and 0.3 is left as the fraction. A one-shot effect
			// switches off at the wrap but still returns this call's matrix.
			while (this.EffectAnimTime >= 1f)
			{
				this.EffectAnimTime -= 1f;
				this.EffectAnimKeyNum++;
				if (this.EffectAnimKeyNum >= 60)
				{
					this.EffectAnimKeyNum = 0;
					if (this.IsEffect == 1)
					{
						this.IsEffect = 0;
					}
				}
			}
			result = this.ModelData.EffectData[this.CurrentMotionSystemNumber].GetEffectMatrix(this.EffectAnimKeyNum, this.EffectAnimTime);
			return result;
		}

		//##################################################
		/** <summary>モーション形式の番号の記録、取得
		* <param>(I) nummotionモーション形式の番号</param></summary>
		//##################################################*/
		public void SetMotionSystem(int nummotion)
		{
			this.CurrentMotionSystemNumber = nummotion;
		}

		public int GetMotionSystem()
		{
			return this.CurrentMotionSystemNumber;
		}

		//##################################################
		/** <summary> Positionをセットする</summary>
		//##################################################*/
		public void ChangePosition(float x, float y, float z)
		{
			this.PosiVec.X = x;
			this.PosiVec.Y = y;
			this.PosiVec.Z = z;
		}

		//##################################################
		/** <summary> Positionを差分でセットする</summary>
		//##################################################*/
		public void PlusPosition(float dx, float dy, float dz)
		{
			this.PosiVec.X += dx;
			this.PosiVec.Y += dy;
			this.PosiVec.Z += dz;
		}

		//##################################################
		/** <summary> Angleをセットする</summary>
		//##################################################*/
		public void ChangeAngle(float x, float y, float z)
		{
			this.RoteVec.X = x;
			this.RoteVec.Y = y;
			this.RoteVec.Z = z;
		}

		//##################################################
		/** <summary> Angleを差分でセットする</summary>
		//##################################################*/
		public void PlusAngle(float dx, float dy, float dz)
		{
			this.RoteVec.X += dx;
			this.RoteVec.Y += dy;
			this.RoteVec.Z += dz;
		}

		//##################################################
		/** <summary> Sizeをセットする</summary>
		//##################################################*/
		public void ChangeSize(float x, float y, float z)
		{
			this.SizeVec.X = x;
			this.SizeVec.Y = y;
			this.SizeVec.Z = z;
		}

		//##################################################
		/** <summary> Sizeを差分でセットする</summary>
		//##################################################*/
		public void PlusSize(float dx, float dy, float dz)
		{
			this.SizeVec.X += dx;
			this.SizeVec.Y += dy;
			this.SizeVec.Z += dz;
		}

		//##################################################
		/** <summary>指定ボーンの現在のマトリクスを得る</summary>
		//##################################################*/
		public Matrix GetMatrix(int num)
		{
			// Searches this node, then its children, then its siblings. A match here returns Mat
			// directly, but an Identity result from a child is taken as not found, so the siblings
			// are searched too. A miss everywhere returns Identity.
			Matrix res = Matrix.Identity;
			if (this.BoneNum == num)
			{
				return this.Mat;
			}
			// 1番目に違う番号の場合、次のインスタンスへ
			if (res == Matrix.Identity && this.childInst != null)
			{
				res = this.childInst.GetMatrix(num);
			}
			// res == Matrix.Identity は変わらずやったら、次の兄弟インスタンスへ
			if (res == Matrix.Identity && this.sibInst != null)
			{
				res = this.sibInst.GetMatrix(num);
			}
			return res;
		}

		//##################################################
		/** <summary>インスタンスの初期化</summary>
		//##################################################*/
		protected void InitInstance(C_object obj, AnimBone bone, bool isfirst)
		{
			if (isfirst)
			{
				// 最初なら基準情報を記録し、アニメをボーンに伝え、追加インスタンスを作る
				this.IsFirst = true;
				this.ModelData = obj;
				this.Mat = Matrix.Identity;
				// The root also becomes the node for the first frame: this call with isfirst false
				// sets its BoneNum and builds child and sibling instances from FirstAnimFrame.
				this.InitInstance(obj, obj.FirstAnimFrame, false);
				if (this.ModelData.EffectData != null)
				{
					this.SetEffect(true);
				}
				return;
			}
			// A null bone leaves BoneNum at 0.
			if (bone == null)
			{
				return;
			}
			this.BoneNum = bone.BoneNum;
			if (bone.ChildBone != null)
			{
				this.childInst = new ModelInstance(obj, bone.ChildBone, false);
			}
			if (bone.SibBone != null)
			{
				this.sibInst = new ModelInstance(obj, bone.SibBone, false);
			}
		}

		public void Render(Matrix baseMat)
		{
			// MController 再生
			if (this.MController != null)
			{
				// Motion time runs at 10 frames per unit of delta. Example: with max 4, frame 3
				// and time 0.8, adding 0.5 gives 1.3, so the frame wraps to 0, time becomes 0.3
				// and the blend target below is 1.
				this.MController_FrameTime += (float)GV.P_Timer.GetDeltaTime(true) * 10f;
				bool flag = true;
				while (flag)
				{
					if (this.MController_FrameTime >= 1f)
					{
						this.MController_FrameTime -= 1f;
						this.MController_FrameNum++;
						if (this.MController.GetMaxFrameNum() <= this.MController_FrameNum)
						{
							this.MController_FrameNum = 0;
						}
					}
					else
					{
						flag = false;
					}
				}
				// The next frame wraps too, so Calc blends the last frame into frame 0.
				int num = this.MController_FrameNum + 1;
				if (num >= this.MController.GetMaxFrameNum())
				{
					num = 0;
				}
				this.MController.Calc(this.MController_FrameNum, num, this.MController_FrameTime);
			}

			// CalcFrame runs before queuing so BoneMatrix holds this frame's pose. The queued
			// RenderParam refers to that array rather than a copy.
			CalcFrame(this.ModelData.FirstAnimFrame, baseMat, this);

			RenderFrame(this.ModelData.FirstAnimFrame);
		}

		public void RenderForRenderParam(RenderParam param)
		{
			RenderFrameForRenderParam(this.ModelData.FirstAnimFrame, param);
		}

		private void CalcFrame(AnimBone frame, Matrix basemat, ModelInstance baseinst)
		{
			// Frames with BoneNum -1 are static: their stored MatTrans is placed under the parent
			// base. With MonoGame's row-vector matrices, the left factor applies first.
			if (frame.BoneNum == -1)
			{
				frame.CalcedMatTrans = frame.MatTrans * basemat;
			}
			else if (frame.BoneNum == 0)
			{
				// Bone 0 gets no offset: its animated world matrix serves both as its skin matrix
				// and as the base for its children.
				var matrix = (this.MController.GetCalcedMatrix(frame.BoneNum) * basemat);
				frame.CalcedMatTrans = matrix;

				baseinst.BoneMatrix[frame.BoneNum] = matrix;
			}
			else
			{
				// For other bones, the skin matrix applies MatOffset first, while children get the
				// world matrix without it.
				var rightop = this.MController.GetCalcedMatrix(frame.BoneNum) * basemat;
				var matrix = frame.MatOffset * rightop;
				baseinst.BoneMatrix[frame.BoneNum] = matrix;
				frame.CalcedMatTrans = rightop;
			}
			if (frame.ChildBone != null)
			{
				CalcFrame(frame.ChildBone, frame.CalcedMatTrans, baseinst);
			}
			if (frame.SibBone != null)
			{
				// Siblings share the parent's base, not this frame's result.
				CalcFrame(frame.SibBone, basemat, baseinst);
			}
		}

		private void RenderFrame(AnimBone frame)
		{
			if (frame.IsWithMesh)
			{
				// Each mesh frame queues its own draw call with the texture number current at this
				// moment; drawing happens later, from the draw list.
				RenderParam param = new RenderParam(this, this.CurrentUseTexNum);
				GV.G_Main.DrawCallList_3D.Add(new DdMain.DrawCall(param));
			}
			if (frame.ChildBone != null)
			{
				RenderFrame(frame.ChildBone);
			}
			if (frame.SibBone != null)
			{
				RenderFrame(frame.SibBone);
			}
		}

		private void RenderFrameForRenderParam(AnimBone frame, RenderParam param)
		{
			if (frame.IsWithMesh)
			{
				// Every mesh frame draws ModelData.MeshData, after setting skinned or plain shader
				// parameters according to IsSkin.
				if (this.ModelData.MeshData.IsSkin)
				{
					GV.P_Shader.SetSkinMeshParam(param);
				}
				else
				{
					GV.P_Shader.SetNormalMeshParam(param);
				}
				this.ModelData.MeshData.RenderMesh();
			}
			if (frame.ChildBone != null)
			{
				RenderFrameForRenderParam(frame.ChildBone, param);
			}
			if (frame.SibBone != null)
			{
				RenderFrameForRenderParam(frame.SibBone, param);
			}
		}

		//##################################################
		/** <summary>描画命令クラス</summary>
		//##################################################*/
		public class RenderParam : IDisposable
		{
			public ModelInstance BaseInst;

			public Matrix MatWorld;

			public Matrix MatView;

			public Matrix MatProj;

			public Vector4 LightVec;

			public Vector4 LightColor;

			public Matrix[] MatBone;

			public int TexNum = -1;

			/// <summary>
			/// Copies the global world, view, projection and light values at queue time, as they
			/// are structs. It shares the instance's BoneMatrix array, so bone matrices are read as
			/// they stand when the call runs.
			/// </summary>
			public RenderParam(ModelInstance inst, int texnum)
			{
				this.BaseInst = inst;
				this.MatWorld = GV.G_Main.MatWorld;
				this.MatView = GV.G_Main.MatView;
				this.MatProj = GV.G_Main.MatProj;
				this.LightVec = GV.G_Main.LightVec;
				this.LightColor = GV.G_Main.LightColor;
				this.MatBone = inst.BoneMatrix;
				this.TexNum = texnum;
			}

			public void Render()
			{
				this.BaseInst.RenderForRenderParam(this);
			}

			public void End()
			{
				this.Dispose();
			}

			public void Dispose()
			{
			}
		}

		private int CurrentUseTexNum;

		private float CurrentChangeTime;

		private int CurrentAnimKeyNum;

		private float CurrentAnimTime;

		/// <summary>
		/// -1 means there is no previous animation.
		/// </summary>
		private int LastUseAnimNum = -1;

		private int LastAnimKeyNum;

		private float LastAnimTime;

		private float MaxChangeTime = 10f;

		private int IsEffect;

		private int EffectAnimKeyNum;

		private float EffectAnimTime;

		public int EffectAlpha = 255;

		/// <summary>
		/// Stays -1 until SetMotionSystem runs; used as an EffectData index.
		/// </summary>
		private int CurrentMotionSystemNumber = -1;

		/// <summary>
		/// Starts at 255, and SetAlphaToZero lowers it toward zero.
		/// </summary>
		private float TexAlpha = 255f;

		private Color TexColor = Color.White;

		public void SetTexNum(int num)
		{
			this.CurrentUseTexNum = num;
		}

		//##################################################
		/** <summary>交換のためのダミー。注意せよ。多くのフラグ程度しか実装してない</summary>
		//##################################################*/
		public void ChangeAnim(int animnum)
		{
			// The current number becomes the last one before the switch, and the change timer
			// restarts.
			this.SetChangeAnimParam(animnum, this.CurrentUseAnimNum);
			this.MaxChangeTime = 10f;
			this.CurrentChangeTime = 0;
			this.CurrentChangeTime = 0;
		}

		//##################################################
		/** <summary>消去。相方がやらなかったようなので。</summary>
		//##################################################*/
		public void End()
		{
			// Ends the whole instance tree below this node; the model's AnimBone tree is left
			// alone.
			if (this.childInst != null)
			{
				this.childInst.End();
			}
			if (this.sibInst != null)
			{
				this.sibInst.End();
			}
			this.Dispose();
		}

		//##################################################
		/** <summary>IDisposable interface</summary>
		//##################################################*/
		public void Dispose()
		{
		}

		public bool IsFirst;

		public Vector3 PosiVec;

		public Vector3 RoteVec;

		public C_object ModelData;

		public int CurrentUseAnimNum;

		public Matrix Mat;

		/// <summary>
		/// Copied from the AnimBone this instance mirrors; stays 0 if there is none.
		/// </summary>
		public int BoneNum;

		public Matrix EffectMat = Matrix.Identity;

		public Vector3 SizeVec = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Instance for the first child frame; its siblings hang off its sibInst.
		/// </summary>
		public ModelInstance childInst;

		public ModelInstance sibInst;

		public Matrix[] BoneMatrix;

		public MotionController MController;

		/// <summary>
		/// Advanced only on the root, in Render.
		/// </summary>
		private int MController_FrameNum;

		private float MController_FrameTime;

		private bool IsDest;
	}
}
