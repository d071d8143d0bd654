// Vertex-coloured, alpha-blended sprites that fade out at the edges of a clip rectangle.
// _Clip: centre x, centre y, and the half-extents of the inner edge where fading starts;
// _Falloff: the distance beyond that edge over which the alpha falls to zero.
Shader "tk2d/ClipBlendVertexColor*"
{
	Properties
	{
		_MainTex ("Base (RGB) Trans (A)", 2D) = "white" {}
		_Clip ("Clip", Vector) = (0, 0, 1, 1)
		_Falloff ("Falloff", Float) = 0
	}
	SubShader
	{
		Tags { "Queue" = "Transparent" "IgnoreProjector" = "True" "RenderType" = "Transparent" }
		ZWrite Off Lighting Off Cull Off Fog { Mode Off }
		Blend SrcAlpha OneMinusSrcAlpha
		Pass
		{
			CGPROGRAM
			#pragma vertex vert
			#pragma fragment frag
			#include "UnityCG.cginc"

			sampler2D _MainTex;
			float4 _MainTex_ST;
			float4 _Clip;
			float _Falloff;

			struct appdata { float4 vertex : POSITION; float2 uv : TEXCOORD0; fixed4 color : COLOR; };
			struct v2f { float4 pos : SV_POSITION; float2 uv : TEXCOORD0; fixed4 color : COLOR; float2 world : TEXCOORD1; };

			v2f vert(appdata v)
			{
				v2f o;
				o.pos = UnityObjectToClipPos(v.vertex);
				o.uv = TRANSFORM_TEX(v.uv, _MainTex);
				o.color = v.color;
				o.world = mul(unity_ObjectToWorld, v.vertex).xy;
				return o;
			}

			fixed4 frag(v2f i) : SV_Target
			{
				fixed4 c = tex2D(_MainTex, i.uv) * i.color;
				float2 outside = max(abs(i.world - _Clip.xy) - _Clip.zw, 0);
				float d = max(outside.x, outside.y);
				c.a *= _Falloff > 0 ? saturate(1 - d / _Falloff) : step(d, 0);
				return c;
			}
			ENDCG
		}
	}
}
