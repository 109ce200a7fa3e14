// Stand-in for Boo.Lang.Runtime.RuntimeServices (the Boo runtime that UnityScript-compiled code calls; not rebuilt).
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// String concatenation as the compiled `+` does it: null parts count as "".
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs == null ? null : rhs.ToString());
		}

		// Array `==`: the same array, or both non-null with equal length and equal elements.
		public static bool op_Equality(Array lhs, Array rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}
			if (lhs == null || rhs == null || lhs.Length != rhs.Length)
			{
				return false;
			}
			for (int i = 0; i < lhs.Length; i++)
			{
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i)))
				{
					return false;
				}
			}
			return true;
		}

		// Late-bound `==`: numbers compare by value whatever their boxed type (1 == 1.0f), arrays
		// element by element, other values through their own op_Equality (so a destroyed
		// UnityEngine.Object equals null), else Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
			{
				if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
				{
					return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
				}
				return false;
			}
			if (lhs == null || rhs == null)
			{
				return false;
			}
			if (IsNumeric(lhs) && IsNumeric(rhs))
			{
				return NumericEquals(lhs, rhs);
			}
			if (lhs is Array && rhs is Array)
			{
				return op_Equality((Array)lhs, (Array)rhs);
			}
			object result;
			if (TryInvokeEquality(lhs.GetType(), lhs, rhs, out result) || TryInvokeEquality(rhs.GetType(), lhs, rhs, out result))
			{
				return (bool)result;
			}
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			if (value is int)
			{
				return (int)value;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: return (bool)value ? 1 : 0;
				case TypeCode.Char: return (char)value;
				case TypeCode.SByte: return (sbyte)value;
				case TypeCode.Byte: return (byte)value;
				case TypeCode.Int16: return (short)value;
				case TypeCode.UInt16: return (ushort)value;
				case TypeCode.UInt32: return (int)(uint)value;
				case TypeCode.Int64: return (int)(long)value;
				case TypeCode.UInt64: return (int)(ulong)value;
				case TypeCode.Single: return (int)(float)value;
				case TypeCode.Double: return (int)(double)value;
				case TypeCode.Decimal: return (int)(decimal)value;
			}
			object converted;
			if (TryConvertOperator(value, typeof(int), out converted))
			{
				return (int)converted;
			}
			return ((IConvertible)value).ToInt32(CultureInfo.InvariantCulture);
		}

		// Late-bound cast: the value itself when it already is of that type, else a user-defined
		// conversion operator, else a numeric conversion; otherwise the value unchanged (the
		// caller's cast then fails as it would on the engine).
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
			{
				return value;
			}
			object converted;
			if (TryConvertOperator(value, toType, out converted))
			{
				return converted;
			}
			if (IsNumeric(value) && IsNumericType(toType))
			{
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			return value;
		}

		static bool IsNumeric(object value)
		{
			return IsNumericType(value.GetType());
		}

		static bool IsNumericType(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Char:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		static bool NumericEquals(object lhs, object rhs)
		{
			TypeCode l = Type.GetTypeCode(lhs.GetType());
			TypeCode r = Type.GetTypeCode(rhs.GetType());
			if (l == TypeCode.Single || l == TypeCode.Double || r == TypeCode.Single || r == TypeCode.Double)
			{
				// Without a double among them, a float compares at float precision, as the promoted operands would.
				if (l != TypeCode.Double && r != TypeCode.Double)
				{
					return Convert.ToSingle(lhs, CultureInfo.InvariantCulture) == Convert.ToSingle(rhs, CultureInfo.InvariantCulture);
				}
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			}
			if (l == TypeCode.Decimal || r == TypeCode.Decimal || l == TypeCode.UInt64 || r == TypeCode.UInt64)
			{
				return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
			}
			return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) == Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
		}

		// op_Equality declared on `owner` whose parameters take both operands (directly or through an
		// implicit conversion operator).
		static bool TryInvokeEquality(Type owner, object lhs, object rhs, out object result)
		{
			foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (method.Name != "op_Equality")
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				object a, b;
				if (parameters.Length == 2 && TryArgument(lhs, parameters[0].ParameterType, out a) && TryArgument(rhs, parameters[1].ParameterType, out b))
				{
					result = method.Invoke(null, new object[] { a, b });
					return true;
				}
			}
			result = null;
			return false;
		}

		static bool TryArgument(object value, Type type, out object argument)
		{
			if (type.IsInstanceOfType(value))
			{
				argument = value;
				return true;
			}
			return TryConvertOperator(value, type, out argument);
		}

		// A user-defined op_Implicit/op_Explicit from the value's type to toType, on either type.
		static bool TryConvertOperator(object value, Type toType, out object converted)
		{
			Type fromType = value.GetType();
			foreach (Type owner in new Type[] { fromType, toType })
			{
				foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if ((method.Name == "op_Implicit" || method.Name == "op_Explicit") && method.ReturnType == toType)
					{
						ParameterInfo[] parameters = method.GetParameters();
						if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(fromType))
						{
							converted = method.Invoke(null, new object[] { value });
							return true;
						}
					}
				}
			}
			converted = null;
			return false;
		}
	}
}
