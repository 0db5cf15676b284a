// Replacement for the Pixel Crushers Dialogue System's Lua class: one shared MoonSharp interpreter that runs
// the game's Lua code and conditions, and calls the C# methods the game registers as Lua functions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        /// <summary>The value of a Lua expression, read as the type the caller asks for.</summary>
        public struct Result
        {
            private readonly DynValue _value;

            internal Result(DynValue value)
            {
                _value = value;
            }

            internal DynValue Value => _value ?? DynValue.Nil;

            public bool HasReturnValue => _value != null && !_value.IsNil();

            public bool IsTable => _value != null && _value.Type == DataType.Table;

            /// <summary>The value as text; a nil value reads as "nil".</summary>
            public string AsString => ToText(Value);

            /// <summary>True for the boolean true, the string "true", or a non-zero number.</summary>
            public bool AsBool
            {
                get
                {
                    var value = Value;
                    switch (value.Type)
                    {
                        case DataType.Boolean:
                            return value.Boolean;
                        case DataType.Number:
                            return value.Number != 0;
                        case DataType.String:
                            return string.Equals(value.String.Trim(), "true", StringComparison.OrdinalIgnoreCase);
                        default:
                            return false;
                    }
                }
            }

            public int AsInt => (int)AsDouble;

            public float AsFloat => (float)AsDouble;

            public LuaTableWrapper AsTable => IsTable ? new LuaTableWrapper(_value.Table) : null;

            private double AsDouble
            {
                get
                {
                    var value = Value;
                    switch (value.Type)
                    {
                        case DataType.Number:
                            return value.Number;
                        case DataType.Boolean:
                            return value.Boolean ? 1 : 0;
                        case DataType.String:
                            double parsed;
                            return double.TryParse(value.String.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
                        default:
                            return 0;
                    }
                }
            }

            public override string ToString()
            {
                return AsString;
            }
        }

        internal static readonly Result NoResult = new Result(DynValue.Nil);

        private const int MaxCachedChunks = 2000;

        private static Script _environment;
        private static bool _moonSharpInitialized;
        private static readonly Dictionary<string, DynValue> _chunks = new Dictionary<string, DynValue>();
        private static readonly HashSet<string> _registered = new HashSet<string>();

        /// <summary>The shared interpreter, created on first use.</summary>
        internal static Script Environment
        {
            get
            {
                if (_environment == null) CreateEnvironment();
                return _environment;
            }
        }

        /// <summary>
        /// Starts over with a fresh interpreter: empty Variable, Actor, Item (Quest) and Location tables and no
        /// registered functions. For a new run or test; the database reset keeps the registered functions and
        /// uses DialogueLua.ResetTables instead.
        /// </summary>
        public static void Reset()
        {
            _environment = null;
            _chunks.Clear();
            _registered.Clear();
            CreateEnvironment();
        }

        private static void CreateEnvironment()
        {
            InitializeMoonSharp();
            _environment = new Script(CoreModules.Preset_SoftSandbox);
            _environment.Options.DebugPrint = text => Debug.Log(text);
            _chunks.Clear();
            // Quest is another name for the Item table, as in the Dialogue System: both read and write one table,
            // even after Lua code assigns a new table to either name.
            _environment.DoString(
                "setmetatable(_G, {" +
                " __index = function(t, k) if k == 'Quest' then return rawget(t, 'Item') end return nil end," +
                " __newindex = function(t, k, v) if k == 'Quest' then rawset(t, 'Item', v) else rawset(t, k, v) end end })");
            DialogueLua.ResetTables();
        }

        /// <summary>
        /// MoonSharp takes the UnityEngine stand-in types for Unity and, on its first use, tries to load Lua files
        /// from Unity resources, printing an error to the console when that fails. Nothing here loads Lua files,
        /// so that first use runs with the console silenced.
        /// </summary>
        private static void InitializeMoonSharp()
        {
            if (_moonSharpInitialized) return;
            _moonSharpInitialized = true;
            var console = Console.Out;
            Console.SetOut(TextWriter.Null);
            try
            {
                RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Runs Lua code and returns its (first) return value.</summary>
        public static Result Run(string luaCode, bool debug = false, bool allowExceptions = false)
        {
            if (string.IsNullOrEmpty(luaCode)) return NoResult;
            if (debug) Debug.Log(string.Format("Dialogue System: Lua({0})", luaCode));
            try
            {
                var value = Environment.Call(Compile(luaCode));
                return new Result(value.ToScalar());
            }
            catch (Exception e)
            {
                if (allowExceptions) throw;
                var message = e is InterpreterException interpreterException && !string.IsNullOrEmpty(interpreterException.DecoratedMessage)
                    ? interpreterException.DecoratedMessage
                    : e.Message;
                Debug.LogError(string.Format("Dialogue System: Lua code '{0}' threw exception '{1}'", luaCode, message));
                return NoResult;
            }
        }

        /// <summary>True if the Lua condition holds; an empty condition holds.</summary>
        public static bool IsTrue(string luaCondition, bool debug = false, bool allowExceptions = false)
        {
            if (string.IsNullOrEmpty(luaCondition) || string.IsNullOrEmpty(luaCondition.Trim())) return true;
            return Run("return " + luaCondition, debug, allowExceptions).AsBool;
        }

        private static DynValue Compile(string luaCode)
        {
            DynValue chunk;
            if (_chunks.TryGetValue(luaCode, out chunk)) return chunk;
            chunk = Environment.LoadString(luaCode);
            if (_chunks.Count >= MaxCachedChunks) _chunks.Clear();
            _chunks[luaCode] = chunk;
            return chunk;
        }

        /// <summary>
        /// Makes a C# method callable from Lua under the given name. Lua numbers, strings, booleans and nil are
        /// converted to the method's parameter types; missing arguments get the parameter's default.
        /// </summary>
        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            if (string.IsNullOrEmpty(functionName)) return;
            if (method == null)
            {
                Debug.LogWarning(string.Format("Dialogue System: can't register Lua function {0}: no such method", functionName));
                return;
            }
            var parameters = method.GetParameters();
            var instance = method.IsStatic ? null : target;
            Func<ScriptExecutionContext, CallbackArguments, DynValue> callback = (context, args) =>
            {
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var arg = i < args.Count ? args[i] : DynValue.Nil;
                    if (arg.IsNil() && parameters[i].HasDefaultValue)
                    {
                        values[i] = parameters[i].DefaultValue;
                    }
                    else
                    {
                        values[i] = ToClrValue(arg, parameters[i].ParameterType);
                    }
                }
                object returned;
                try
                {
                    returned = method.Invoke(instance, values);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                return method.ReturnType == typeof(void) ? DynValue.Nil : ToLuaValue(returned);
            };
            Environment.Globals[functionName] = DynValue.NewCallback(callback, functionName);
            _registered.Add(functionName);
        }

        public static void UnregisterFunction(string functionName)
        {
            if (string.IsNullOrEmpty(functionName)) return;
            if (_registered.Remove(functionName)) Environment.Globals.Remove(functionName);
        }

        /// <summary>A C# value as a Lua value: numbers, strings, booleans and tables as they are, null as nil, anything else as its text.</summary>
        internal static DynValue ToLuaValue(object value)
        {
            if (value == null) return DynValue.Nil;
            if (value is DynValue dynValue) return dynValue;
            if (value is string text) return DynValue.NewString(text);
            if (value is bool flag) return DynValue.NewBoolean(flag);
            if (value is Enum) return DynValue.NewString(value.ToString());
            if (value is LuaTableWrapper wrapper) return DynValue.NewTable(wrapper.Table);
            if (value is Table table) return DynValue.NewTable(table);
            // A float keeps its shortest text (0.1f is 0.1, not 0.100000001490116).
            if (value is float single) return DynValue.NewNumber(double.Parse(single.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            if (IsNumeric(value.GetType())) return DynValue.NewNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return DynValue.NewString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>A Lua value as a plain C# value: string, bool, double, LuaTableWrapper, or null for nil.</summary>
        internal static object ToClrValue(DynValue value)
        {
            if (value == null) return null;
            switch (value.Type)
            {
                case DataType.Boolean:
                    return value.Boolean;
                case DataType.Number:
                    return value.Number;
                case DataType.String:
                    return value.String;
                case DataType.Table:
                    return new LuaTableWrapper(value.Table);
                case DataType.Nil:
                case DataType.Void:
                    return null;
                default:
                    return value.ToPrintString();
            }
        }

        /// <summary>A Lua value converted to the given C# type (for the parameters of registered functions).</summary>
        internal static object ToClrValue(DynValue value, Type type)
        {
            if (type == typeof(DynValue)) return value;
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null || value.IsNil())
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            if (underlying != null) type = underlying;
            var plain = ToClrValue(value);
            if (type.IsInstanceOfType(plain)) return plain;
            if (type == typeof(string)) return ToText(value);
            if (type == typeof(bool)) return new Result(value).AsBool;
            if (type.IsEnum)
            {
                if (plain is double number) return Enum.ToObject(type, (long)number);
                return Enum.Parse(type, ToText(value), true);
            }
            if (plain is string s && IsNumeric(type))
            {
                return Convert.ChangeType(double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            if (plain is bool b && IsNumeric(type))
            {
                return Convert.ChangeType(b ? 1 : 0, type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(plain, type, CultureInfo.InvariantCulture);
        }

        private static bool IsNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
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
                default:
                    return false;
            }
        }

        /// <summary>Lua's text for a value: "nil", "true"/"false", numbers without a trailing ".0".</summary>
        internal static string ToText(DynValue value)
        {
            if (value == null) return "nil";
            switch (value.Type)
            {
                case DataType.String:
                    return value.String;
                case DataType.Boolean:
                    return value.Boolean ? "true" : "false";
                case DataType.Number:
                    return NumberToText(value.Number);
                case DataType.Nil:
                case DataType.Void:
                    return "nil";
                default:
                    return value.ToPrintString();
            }
        }

        internal static string NumberToText(double number)
        {
            if (Math.Floor(number) == number && Math.Abs(number) < 1e15) return ((long)number).ToString(CultureInfo.InvariantCulture);
            return number.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
