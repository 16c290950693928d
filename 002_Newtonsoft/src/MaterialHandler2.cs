/*
 * Pushes shader parameter values from one component out to the materials of the renderers found
 * under its transform. Each Renderer returned by FindAllComponents is wrapped in a RendererInfo2,
 * which fixes its material once and records which of nine shader properties that material exposes.
 * Each outer setter loops over the wrappers, and each wrapper writes only the properties its
 * material has. The wrapper list is null before OnEnable, after ClearRenderers and after
 * OnDestroy; while it is null, or while IsActive is false, every setter does nothing. Start and
 * OnDestroy report the component to MaterialController2.Instance when one exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MaterialHandler2 : MonoBehaviour
{
	/// <summary>
	/// The Has flags are set only in the constructor, so they describe the shader the material had
	/// at that moment.
	/// </summary>
	public class RendererInfo2
	{
		private readonly Material _material;

		/// <summary>
		/// The IDs are static, so each property name is converted once and shared by all wrappers
		/// instead of on every set.
		/// </summary>
		public static readonly int ShadePowerId = Shader.PropertyToID("_ShadePower");

		public static readonly int ShadeColorId = Shader.PropertyToID("_ShadeColor");

		public static readonly int RimColorId = Shader.PropertyToID("_RimColor");

		public static readonly int RimPowerId = Shader.PropertyToID("_RimPower");

		public static readonly int ColorId = Shader.PropertyToID("_Color");

		public static readonly int LuminationId = Shader.PropertyToID("_Lumination");

		public static readonly int FillColorId = Shader.PropertyToID("_FillColor");

		public static readonly int FillColorPowerId = Shader.PropertyToID("_FillColorPower");

		public static readonly int DissolvePowerId = Shader.PropertyToID("_DissolvePower");

		public bool HasShadePower
		{
			get;
			private set;
		}

		public bool HasShadeColor
		{
			get;
			private set;
		}

		public bool HasRimColor
		{
			get;
			private set;
		}

		public bool HasRimPower
		{
			get;
			private set;
		}

		public bool HasColor
		{
			get;
			private set;
		}

		public bool HasLumination
		{
			get;
			private set;
		}

		public bool HasFillColor
		{
			get;
			private set;
		}

		public bool HasFillColorPower
		{
			get;
			private set;
		}

		public bool HasDissolvePower
		{
			get;
			private set;
		}

		public virtual float ShadePower
		{
			set
			{
				if (_material != null && HasShadePower)
				{
					_material.SetFloat(ShadePowerId, value);
				}
			}
		}

		public virtual Color ShadeColor
		{
			set
			{
				if (_material != null && HasShadeColor)
				{
					_material.SetColor(ShadeColorId, value);
				}
			}
		}

		public virtual Color RimColor
		{
			set
			{
				if (_material != null && HasRimColor)
				{
					_material.SetColor(RimColorId, value);
				}
			}
		}

		public virtual float RimPower
		{
			set
			{
				if (_material != null && HasRimPower)
				{
					_material.SetFloat(RimPowerId, value);
				}
			}
		}

		public virtual Color MaterialColor
		{
			set
			{
			}
		}

		public virtual float Lumination
		{
			set
			{
				if (_material != null && HasLumination)
				{
					_material.SetFloat(LuminationId, value);
				}
			}
		}

		public virtual float FillColorPower
		{
			set
			{
				if (_material != null && HasFillColorPower)
				{
					_material.SetFloat(FillColorPowerId, value);
				}
			}
		}

		public virtual Color FillColor
		{
			set
			{
				if (_material != null && HasFillColor)
				{
					_material.SetColor(FillColorId, value);
				}
			}
		}

		public virtual float DissolvePower
		{
			set
			{
				if (_material != null && HasDissolvePower)
				{
					// A value above zero enables the keyword and zero or below disables it; for
					// example, 0.3 enables it and 0 disables it. The float is written in both
					// cases.
					if (value > 0f)
					{
						_material.EnableKeyword("DISSOLVE");
					}
					else
					{
						_material.DisableKeyword("DISSOLVE");
					}
					_material.SetFloat(DissolvePowerId, value);
				}
			}
		}

		public RendererInfo2(Renderer renderer)
		{
			// In play mode, renderer.material gives this renderer its own material instance, so
			// other objects using the same material are unaffected. Outside play mode,
			// sharedMaterial is used, so writes go to the shared material itself.
			_material = Application.isPlaying ? renderer.material : renderer.sharedMaterial;
			InitMaterialParams();
		}

		private void InitMaterialParams()
		{
			// With no material, every flag is false, so each setter becomes a no-op for this
			// renderer.
			if (_material == null)
			{
				HasShadePower = false;
				HasShadeColor = false;
				HasRimColor = false;
				HasRimPower = false;
				HasColor = false;
				HasLumination = false;
				HasFillColor = false;
				HasFillColorPower = false;
				HasDissolvePower = false;
				return;
			}
			HasShadePower = _material.HasProperty(ShadePowerId);
			HasShadeColor = _material.HasProperty(ShadeColorId);
			HasRimColor = _material.HasProperty(RimColorId);
			HasRimPower = _material.HasProperty(RimPowerId);
			HasColor = _material.HasProperty(ColorId);
			HasLumination = _material.HasProperty(LuminationId);
			HasFillColor = _material.HasProperty(FillColorId);
			HasFillColorPower = _material.HasProperty(FillColorPowerId);
			HasDissolvePower = _material.HasProperty(DissolvePowerId);
		}
	}

	public CommonMaterialPropertiesMap.TargetTypeMap.TargetObjectType ObjectType;

	/// <summary>
	/// When false, every setter returns early, but the collected wrappers are kept.
	/// </summary>
	public bool IsActive = true;

	private List<RendererInfo2> _allRenderers;

	public float ShadePower
	{
		set
		{
			// The list is null before collection and after clearing or destruction, so this guard
			// keeps the loop from failing.
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].ShadePower = value;
			}
		}
	}

	public Color ShadeColor
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].ShadeColor = value;
			}
		}
	}

	public Color RimColor
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].RimColor = value;
			}
		}
	}

	public float RimPower
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].RimPower = value;
			}
		}
	}

	public Color MaterialColor
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].MaterialColor = value;
			}
		}
	}

	public float Lumination
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].Lumination = value;
			}
		}
	}

	public float FillColorPower
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].FillColorPower = value;
			}
		}
	}

	public Color FillColor
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].FillColor = value;
			}
		}
	}

	public float DissolvePower
	{
		set
		{
			if (_allRenderers == null || !IsActive)
			{
				return;
			}
			for (int i = 0; i < _allRenderers.Count; i++)
			{
				_allRenderers[i].DissolvePower = value;
			}
		}
	}

	/// <summary>
	/// After this call, the setters do nothing until CollectAllRenderers runs again, either
	/// directly or through OnEnable.
	/// </summary>
	public void ClearRenderers()
	{
		_allRenderers = null;
	}

	/// <summary>
	/// Builds a new list on each call and replaces the old one, so renderers added under the
	/// transform later are only included on the next call.
	/// </summary>
	public virtual void CollectAllRenderers()
	{
		_allRenderers = (from x in transform.FindAllComponents<Renderer, ParticleSystem>()
		select new RendererInfo2(x)).ToList();
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so the wrapper list is already filled when the controller
	/// is notified.
	/// </summary>
	private void Start()
	{
		if (MaterialController2.Instance != null)
		{
			MaterialController2.Instance.OnMaterialHandlerStarted(this);
		}
	}

	/// <summary>
	/// Because collection runs on every enable, disabling and re-enabling the component rebuilds
	/// the wrapper list.
	/// </summary>
	private void OnEnable()
	{
		CollectAllRenderers();
	}

	private void OnDestroy()
	{
		// The list is dropped before the controller is notified, so any setter called during that
		// notification does nothing.
		_allRenderers = null;
		if (MaterialController2.Instance != null)
		{
			MaterialController2.Instance.OnMaterialhandlerDestroyed(this);
		}
	}
}
