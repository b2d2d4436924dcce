// Stand-in for Boo.Lang.Runtime.RuntimeServices (the dynamic helpers UnityScript-compiled code calls), written for this project's build; not Boo's code.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null) return null;
			if (toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && IsNumericType(toType))
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == null && rhs == null;
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (IsIntegral(lhs) && IsIntegral(rhs))
					return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			}
			return lhs.Equals(rhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);

			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (lhs is double || rhs is double)
					return Arith(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
				if (lhs is float || rhs is float)
					return (float)Arith(operatorName, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
				if (lhs is decimal || rhs is decimal)
					return ArithDecimal(operatorName, Convert.ToDecimal(lhs), Convert.ToDecimal(rhs));
				if (lhs is long || rhs is long || lhs is ulong || rhs is ulong || lhs is uint || rhs is uint)
					return ArithLong(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
				return (int)ArithLong(operatorName, Convert.ToInt32(lhs), Convert.ToInt32(rhs));
			}

			object[] args = { lhs, rhs };
			if (lhs != null && TryInvokeOperator(lhs.GetType(), operatorName, args, out object result)) return result;
			if (rhs != null && TryInvokeOperator(rhs.GetType(), operatorName, args, out result)) return result;
			throw new InvalidOperationException(
				"Operator " + operatorName + " is not applicable to " + TypeName(lhs) + " and " + TypeName(rhs) + ".");
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return rhs == null ? lhs : lhs + rhs.ToString();
		}

		private static bool TryInvokeOperator(Type type, string name, object[] args, out object result)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != name) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != 2) continue;
				object a, b;
				if (!TryArg(args[0], ps[0].ParameterType, out a) || !TryArg(args[1], ps[1].ParameterType, out b)) continue;
				result = m.Invoke(null, new[] { a, b });
				return true;
			}
			result = null;
			return false;
		}

		private static bool TryArg(object value, Type type, out object converted)
		{
			converted = value;
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			if (IsNumber(value) && IsNumericType(type))
			{
				converted = Convert.ChangeType(value, type);
				return true;
			}
			return false;
		}

		private static double Arith(string op, double a, double b)
		{
			switch (op)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				default: throw Unsupported(op);
			}
		}

		private static decimal ArithDecimal(string op, decimal a, decimal b)
		{
			switch (op)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				default: throw Unsupported(op);
			}
		}

		private static long ArithLong(string op, long a, long b)
		{
			switch (op)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				default: throw Unsupported(op);
			}
		}

		private static Exception Unsupported(string op)
		{
			return new InvalidOperationException("Operator " + op + " is not supported on numbers.");
		}

		private static string TypeName(object o) { return o == null ? "null" : o.GetType().FullName; }

		private static bool IsNumber(object o) { return o != null && IsNumericType(o.GetType()); }

		private static bool IsIntegral(object o)
		{
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}

		private static bool IsNumericType(Type t)
		{
			if (t.IsEnum) return false;
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}
	}
}
