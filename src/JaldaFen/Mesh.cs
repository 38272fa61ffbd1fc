/*
 * Builds GPU vertex and index buffers from a tokenized model stream and draws them. Both loaders
 * read fixed sections in order (Position, Indices, Normal, TextureUV, and for skinned meshes
 * SkinIndex and Blend0 to Blend3). They fill a CPU-side vertex array and upload it with SetData
 * only after every section has been applied. A wrong section header only shows a message, and the
 * count after it is read anyway. RenderMesh binds the buffers and draws through shader effect 1
 * for skinned meshes or effect 0 otherwise, so the shader parameters must already be set.
 */
using System;
using System.Globalization;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using MG = Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
	public class Mesh : IDisposable
    {
		//##################################################
		/** <summary>Coファイルからスキンメッシュを作る</summary>
		//##################################################*/
		public void LoadSkinnedMeshFromCOFile(bool issea, bool istoon, DdSR sr)
		{
			sr.ReadString(1);
			if (sr.ReadString(1) != "Position")
			{
				MsgBox.Show("Positionが来ません:" + sr.ReadString(0));
			}
			this.nVert = sr.ReadInt(1);
			// Buffer size comes from the Position count, and every later section writes into
			// vertices up to this count.
			this.vertexBuffer = new MG.VertexBuffer(GV.G_Main.GraphicManager.GraphicsDevice, typeof(SkinnedMesh), this.nVert, MG.BufferUsage.None);
			SkinnedMesh[] vertices = new SkinnedMesh[this.nVert];
			for (int i = 0; i < this.nVert; i++)
			{
				// Init runs on each vertex before any field is filled, so components that no
				// section sets keep whatever Init gave them.
				vertices[i].Init();
			}
			for (int i = 0; i < this.nVert; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				vertices[i].p.X = float.Parse(words[0], CultureInfo.InvariantCulture);
				vertices[i].p.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
				// Position Z is negated, and normals are negated the same way below, so the two
				// must change together.
				vertices[i].p.Z = -float.Parse(words[2], CultureInfo.InvariantCulture);
			}
			// NOTE: nFace has three index for one face.
			if (sr.ReadString(1) != "Indices")
			{
				MsgBox.Show("Indicesが来ません:" + sr.ReadString(0));
			}
			// Example: nFace 2 gives numIndex 6, filled from two lines of three. The buffer uses
			// 16-bit indices, and each value passes through a (short) cast that keeps only the low
			// 16 bits, so vertex indices above 32767 do not fit.
			this.nFace = sr.ReadInt(1);
			this.numIndex = this.nFace * 3;
			this.indexBuffer = new MG.IndexBuffer(GV.G_Main.GraphicManager.GraphicsDevice, MG.IndexElementSize.SixteenBits, this.numIndex, MG.BufferUsage.None);
			short[] indices = new short[this.numIndex];
			for (int i = 0; i < this.nFace; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				indices[i * 3] = (short)int.Parse(words[0]);
				indices[i * 3 + 1] = (short)int.Parse(words[1]);
				indices[i * 3 + 2] = (short)int.Parse(words[2]);
			}
			this.indexBuffer.SetData<short>(indices);
			if (sr.ReadString(1) != "Normal")
			{
				MsgBox.Show("Normalが来ません:" + sr.ReadString(0));
			}
			int normalnum = sr.ReadInt(1);
			for (int i = 0; i < normalnum; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				// Normal lines beyond the vertex count are still read, which keeps the stream
				// aligned, but they are not stored.
				if (i < vertices.Length)
				{
					vertices[i].n.X = float.Parse(words[0], CultureInfo.InvariantCulture);
					vertices[i].n.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
					vertices[i].n.Z = -float.Parse(words[2], CultureInfo.InvariantCulture);
				}
			}
			if (sr.ReadString(1) != "TextureUV")
			{
				MsgBox.Show("TextureUVが来ません:" + sr.ReadString(0));
			}
			int uvnum = sr.ReadInt(1);
			// UV writes have no bound check, so uvnum above nVert throws IndexOutOfRangeException.
			for (int i = 0; i < uvnum; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				vertices[i].tex1.X = float.Parse(words[0], CultureInfo.InvariantCulture);
				vertices[i].tex1.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
			}
			if (sr.ReadString(1) != "SkinIndex")
			{
				MsgBox.Show("SkinIndexが来ません:" + sr.ReadString(0));
			}
			int skinnum = sr.ReadInt(1);
			// Four blocks, Index0 to Index3, follow, each with skinnum integers read one per call.
			// Block i fills component X, Y, Z or W of each vertex's index. Example: with skinnum
			// 2, block 1 sets vertices[0].index.Y and vertices[1].index.Y.
			for (int i = 0; i < 4; i++)
			{
				if (sr.ReadString(1) != "Index" + i.ToString())
				{
					MsgBox.Show("Indexが来ません:" + sr.ReadString(0));
				}
				for (int j = 0; j < skinnum; j++)
				{
					if (i != 0)
					{
						if (i != 1)
						{
							if (i != 2)
							{
								if (i == 3)
								{
									vertices[j].index.W = sr.ReadInt(1);
								}
							}
							else
							{
								vertices[j].index.Z = sr.ReadInt(1);
							}
						}
						else
						{
							vertices[j].index.Y = sr.ReadInt(1);
						}
					}
					else
					{
						vertices[j].index.X = sr.ReadInt(1);
					}
				}
			}
			// Blend0 to Blend2 fill blend X, Y and Z. Blend3 values are read so the stream
			// advances, but they are not stored. Each block has its own count, and a count above
			// nVert throws.
			for (int k = 0; k < 4; k++)
			{
				string tag = "Blend" + k.ToString();
				if (sr.ReadString(1) != tag)
				{
					MsgBox.Show(tag + "が来ません：" + sr.ReadString(0));
				}
				int blendnum = sr.ReadInt(1);
				for (int i = 0; i < blendnum; i++)
				{
					string value = sr.ReadString(1);
					if (k != 0)
					{
						if (k != 1)
						{
							if (k == 2)
							{
								vertices[i].blend.Z = float.Parse(value, CultureInfo.InvariantCulture);
							}
						}
						else
						{
							vertices[i].blend.Y = float.Parse(value, CultureInfo.InvariantCulture);
						}
					}
					else
					{
						vertices[i].blend.X = float.Parse(value, CultureInfo.InvariantCulture);
					}
				}
			}
			// Upload comes last so that positions, normals, UVs and skin data are all in the
			// buffer; changes to vertices after this call do not reach the GPU.
			this.vertexBuffer.SetData<SkinnedMesh>(vertices);
			// One more token is read and discarded at the end of the mesh block.
			sr.ReadString(1);
		}

		//##################################################
		/** <summary>Coファイルからノーマルメッシュを作る</summary>
		//##################################################*/
		public void LoadNormalMeshFromCOFile(bool issea, bool istoon, DdSR sr)
		{
			// Uses the same section layout as the skinned loader without the skin sections,
			// writing into the position/normal/texture vertex format.
			sr.ReadString(1);
			if (sr.ReadString(1) != "Position")
			{
				MsgBox.Show("Positionが来ません:" + sr.ReadString(0));
			}
			this.nVert = sr.ReadInt(1);
			this.vertexBuffer = new MG.VertexBuffer(GV.G_Main.GraphicManager.GraphicsDevice, typeof(MG.VertexPositionNormalTexture), this.nVert, MG.BufferUsage.None);
			MG.VertexPositionNormalTexture[] vertices = new MG.VertexPositionNormalTexture[this.nVert];
			for (int i = 0; i < this.nVert; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				vertices[i].Position.X = float.Parse(words[0], CultureInfo.InvariantCulture);
				vertices[i].Position.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
				vertices[i].Position.Z = -float.Parse(words[2], CultureInfo.InvariantCulture);
			}
			if (sr.ReadString(1) != "Indices")
			{
				MsgBox.Show("Indicesが来ません:" + sr.ReadString(0));
			}
			this.nFace = sr.ReadInt(1);
			this.numIndex = this.nFace * 3;
			this.indexBuffer = new MG.IndexBuffer(GV.G_Main.GraphicManager.GraphicsDevice, MG.IndexElementSize.SixteenBits, this.numIndex, MG.BufferUsage.None);
			short[] indices = new short[this.numIndex];
			for (int i = 0; i < this.nFace; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				indices[i * 3] = (short)int.Parse(words[0]);
				indices[i * 3 + 1] = (short)int.Parse(words[1]);
				indices[i * 3 + 2] = (short)int.Parse(words[2]);
			}
			this.indexBuffer.SetData<short>(indices);
			if (sr.ReadString(1) != "Normal")
			{
				MsgBox.Show("Normalが来ません:" + sr.ReadString(0));
			}
			int normalnum = sr.ReadInt(1);
			for (int i = 0; i < normalnum; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				if (i < vertices.Length)
				{
					vertices[i].Normal.X = float.Parse(words[0], CultureInfo.InvariantCulture);
					vertices[i].Normal.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
					vertices[i].Normal.Z = -float.Parse(words[2], CultureInfo.InvariantCulture);
				}
			}
			if (sr.ReadString(1) != "TextureUV")
			{
				MsgBox.Show("TextureUVが来ません:" + sr.ReadString(0));
			}
			int uvnum = sr.ReadInt(1);
			for (int i = 0; i < uvnum; i++)
			{
				string[] words = sr.ReadString(1).Split(new char[]
					{
						' '
					});
				vertices[i].TextureCoordinate.X = float.Parse(words[0], CultureInfo.InvariantCulture);
				vertices[i].TextureCoordinate.Y = float.Parse(words[1], CultureInfo.InvariantCulture);
			}
			this.vertexBuffer.SetData<MG.VertexPositionNormalTexture>(vertices);
			sr.ReadString(1);
		}

		public void RenderShadowMesh()
		{
			if (this.vertexBufferForShadow != null)
			{
				MsgBox.Show("未実装です：RenderShadowMesh()");
			}
		}

		//##################################################
		/** <summary>メッシュの描画</summary>
		//##################################################*/
		public void RenderMesh()
		{
			// Both buffers are bound before any pass is applied, and each pass draws nFace
			// triangles spanning vertices 0 to nVert-1.
			GV.G_Main.GraphicManager.GraphicsDevice.SetVertexBuffer(this.vertexBuffer);
			GV.G_Main.GraphicManager.GraphicsDevice.Indices = this.indexBuffer;
			// IsSkin picks the effect, so it must agree with the loader used, since the two
			// loaders fill buffers of different vertex types.
			if (this.IsSkin)
			{
				foreach (MG.EffectPass pass in GV.P_Shader.EffectData[1].CurrentTechnique.Passes)
				{
					pass.Apply();
					GV.G_Main.GraphicManager.GraphicsDevice.DrawIndexedPrimitives(MG.PrimitiveType.TriangleList, 0, 0, this.nVert, 0, this.nFace);
				}
				return;
			}
			foreach (MG.EffectPass pass in GV.P_Shader.EffectData[0].CurrentTechnique.Passes)
			{
				pass.Apply();
				GV.G_Main.GraphicManager.GraphicsDevice.DrawIndexedPrimitives(MG.PrimitiveType.TriangleList, 0, 0, this.nVert, 0, this.nFace);
			}
		}

		//##################################################
		/** <summary>消去</summary>
		//##################################################*/
		public void End()
		{
			// vertexBuffer must already exist, meaning a Load method has run.
			this.vertexBuffer.Dispose();
			// Only the index and shadow buffers are checked for null.
			if (this.indexBuffer != null) {
				this.indexBuffer.Dispose();
			}
			if (this.vertexBufferForShadow != null) {
				this.vertexBufferForShadow.Dispose();
			}
			this.Dispose();
		}

        //##################################################
		/** <summary>GC</summary>
		//##################################################*/
		public void Dispose()
		{
		}

		/// <summary>
		/// Selects the skinned effect here and the skin shader parameters in
		/// ModelInstance.RenderFrameForRenderParam.
		/// </summary>
		public bool IsSkin;

		public string Name;
		
		/// <summary>
		/// Vertex count from the Position section; it bounds each per-vertex section and the draw
		/// call.
		/// </summary>
		public int nVert;

		public Vector3[] Vertices;

		/// <summary>
		/// Triangle count, used as the draw call's primitive count.
		/// </summary>
		public int nFace;

		public int numBone;

		/// <summary>
		/// Always nFace * 3 after loading; the index buffer length.
		/// </summary>
		public int numIndex;

		public long[] Index;
		
		public string TexName = "";

		public MG.VertexBuffer vertexBuffer;

		/// <summary>
		/// Not created in this class; RenderShadowMesh and End only test it for null.
		/// </summary>
		public MG.VertexBuffer vertexBufferForShadow;

		public MG.IndexBuffer indexBuffer;

		public float[,] TempBlendInfo;

		public long[] TempIndexInfo;

		public int[] TempBoneNum;

		public NormalMesh[] SeaMesh;

		public short[] SeaFace;

		public float WaterAnimTime;
	}
}
