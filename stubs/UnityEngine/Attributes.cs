// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): the attributes the scripts use.
// Only RequireComponent has an effect (AddComponent reads RequireComponent.Types); the others are inspector hints.
using System;

namespace UnityEngine
{
	// Makes a non-public field serialized (JsonUtility honours it).
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class HideInInspector : Attribute
	{
	}

	// Base of the inspector attributes below.
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	// The component types that AddComponent adds first when they are missing. Types holds the non-null
	// types given, in order (m_Type0..m_Type2 are the same, as Unity names them).
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}

		public Type[] Types
		{
			get
			{
				int count = (m_Type0 != null ? 1 : 0) + (m_Type1 != null ? 1 : 0) + (m_Type2 != null ? 1 : 0);
				Type[] result = new Type[count];
				int i = 0;
				if (m_Type0 != null) result[i++] = m_Type0;
				if (m_Type1 != null) result[i++] = m_Type1;
				if (m_Type2 != null) result[i++] = m_Type2;
				return result;
			}
		}
	}
}
