// Stand-in for Boo.Lang.Runtime.RuntimeServices (the dynamic helpers UnityScript-compiled code calls), written for this project's build; not Boo's code.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && IsNumericType(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == null && rhs == null;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		/// <summary>+, -, * and / on boxed numbers of mixed types (double if either is, else float, else int); + with a string concatenates.</summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return string.Concat(lhs, rhs);
			if (!IsNumber(lhs) || !IsNumber(rhs))
				throw new InvalidOperationException("Operator " + operatorName + " is not applicable to " + lhs + " and " + rhs + ".");
			if (lhs is double || rhs is double) return Arith(operatorName, Convert.ToDouble(lhs), Convert.ToDouble(rhs));
			if (lhs is float || rhs is float) return (float)Arith(operatorName, Convert.ToSingle(lhs), Convert.ToSingle(rhs));
			double result = Arith(operatorName, Convert.ToInt64(lhs), Convert.ToInt64(rhs));
			return (int)(operatorName == "op_Division" ? Math.Truncate(result) : result);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return rhs == null ? lhs : lhs + rhs.ToString();
		}

		static double Arith(string op, double a, double b)
		{
			switch (op) {
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				default: throw new InvalidOperationException("Operator " + op + " is not supported on numbers.");
			}
		}

		static bool IsNumber(object o) { return o != null && IsNumericType(o.GetType()); }

		static bool IsNumericType(Type t)
		{
			if (t.IsEnum) return false;
			switch (Type.GetTypeCode(t)) {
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
