/*
 * Holds compiled effects indexed by the SHADER_TYPE value and pushes per-draw render values into
 * them by parameter name. The normal-mesh path fills World, View, Projection, light and texture on
 * the NORMAL effect. The skin-mesh path fills the same values minus World, plus a bone matrix
 * array, on the SKIN effect. EffectData must already be filled so that each SHADER_TYPE cast to
 * int indexes its own effect before any setter runs. End releases every effect through DdFunc.End.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
    public class DdShader : IDisposable
    {
        public List<Effect> EffectData;

        public void SetNormalMeshParam(ModelInstance.RenderParam param)
        {
            //共通処理
            SetParam(SHADER_TYPE.NORMAL, "World", param.MatWorld);
            SetParam(SHADER_TYPE.NORMAL, "View", param.MatView);
            SetParam(SHADER_TYPE.NORMAL, "Projection", param.MatProj);

            SetParam(SHADER_TYPE.NORMAL, "LightVec", param.LightVec);
            SetParam(SHADER_TYPE.NORMAL, "vColor", param.LightColor);
            // The texture is chosen from the model's texture list by TexNum, so TexNum must be a
            // valid index into TexData.
            SetParam(SHADER_TYPE.NORMAL, "Texture", param.BaseInst.ModelData.TexData[param.TexNum]);
        }


        public void SetSkinMeshParam(ModelInstance.RenderParam param)
        {
            // Unlike the normal path, no World matrix is set on the SKIN effect.
            SetParam(SHADER_TYPE.SKIN, "View", param.MatView);
            SetParam(SHADER_TYPE.SKIN, "Projection", param.MatProj);

            SetParam(SHADER_TYPE.SKIN, "LightVec", param.LightVec);
            SetParam(SHADER_TYPE.SKIN, "vColor", param.LightColor);
            SetParam(SHADER_TYPE.SKIN, "Texture", param.BaseInst.ModelData.TexData[param.TexNum]);

            // Bone receives the whole Matrix array in one call.
            SetParam(SHADER_TYPE.SKIN, "Bone", param.MatBone);
        }


        public void SetParam(SHADER_TYPE type, string param_name, Matrix param)
        {
            // The name must match a parameter declared in the effect, or the lookup yields no
            // parameter to set.
            EffectData[(int)type].Parameters[param_name].SetValue(param);
        }

        public void SetParam(SHADER_TYPE type, string param_name, Matrix[] param)
        {
            EffectData[(int)type].Parameters[param_name].SetValue(param);
        }

        public void SetParam(SHADER_TYPE type, string param_name, Vector4 param)
        {
            EffectData[(int)type].Parameters[param_name].SetValue(param);
        }

        public void SetParam(SHADER_TYPE type, string param_name, Texture2D param)
        {
            // The cast selects the SetValue overload that takes a Texture.
            EffectData[(int)type].Parameters[param_name].SetValue((Texture)param);
        }


        public void Dispose()
        {
        }

        public void End()
        {
            for (int i = 0; i < EffectData.Count; i++)
            {
                DdFunc.End(EffectData[i]);
            }

            // Every effect is released first, then the empty Dispose is called, so End should only
            // run once.
            Dispose();
        }

    }
}
