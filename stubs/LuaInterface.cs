// Stands in for tolua#'s runtime (namespace LuaInterface) with only the members that src/ calls; Lua itself is
// KeraLua's Lua 5.4. A registered function never raises a Lua error from C#: it returns a status beside its
// results, and a Lua wrapper turns a false status into error(message, 2).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr L);

	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}

	/// <summary>Only aliased by the wraps.</summary>
	public static class Debugger { }

	/// <summary>A Lua error, or a bad argument found by a check, with Lua's message.</summary>
	public class LuaException : Exception
	{
		public LuaException(string message) : base(message) { }
	}

	/// <summary>
	/// One Lua state. Each bound class is a global table, kept in the registry under its type's full name, that
	/// is also the metatable of that type's objects; getters and setters live in its fields .get and .set.
	/// </summary>
	public class LuaState
	{
		const string Prelude = @"
local function check(ok, ...) if ok then return ... end error(..., 2) end
return function(f) return function(...) return check(f(...)) end end,
function(C, B)
	local get, set = {}, {}
	rawset(C, '.get', get) rawset(C, '.set', set)
	local function index(o, k)
		if get[k] then return get[k](o) end
		local v = rawget(C, k)
		if v == nil and B then return B.__index(o, k) end
		return v
	end
	local function newindex(o, k, v)
		if set[k] then return set[k](o, v) end
		if B then return B.__newindex(o, k, v) end
		error('field or property ' .. k .. ' does not exist', 2)
	end
	rawset(C, '__index', index) rawset(C, '__newindex', newindex)
	setmetatable(C, { __index = index, __newindex = newindex })
end";

		readonly Lua l = new Lua();
		readonly int wrap, makeClass;
		// Lua holds only pointers to these, and a state can outlive its LuaState, so they live as long as the process.
		static readonly List<KeraLua.LuaFunction> functions = new List<KeraLua.LuaFunction>();

		public LuaState()
		{
			l.DoString(Prelude);
			makeClass = l.Ref(LuaRegistry.Index);
			wrap = l.Ref(LuaRegistry.Index);
		}

		public object this[string name]
		{
			set { ToLua.Push(l.Handle, value); l.SetGlobal(name); }
		}

		public void DoString(string chunk) => Run(l, l.LoadString(chunk), 0);

		public void DoFile(string path) => Run(l, l.LoadFile(path), 0);

		/// <summary>Calls the loaded chunk under the given arguments, and throws Lua's message if loading or running failed.</summary>
		internal static void Run(Lua l, LuaStatus status, int arguments)
		{
			if (status == LuaStatus.OK)
			{
				status = l.PCall(arguments, 0, 0);
			}
			if (status != LuaStatus.OK)
			{
				string message = l.ToString(-1, false);
				l.Pop(1);
				throw new LuaException(message);
			}
		}

		/// <summary>Leaves the new class table on the stack until EndClass.</summary>
		public void BeginClass(Type t, Type baseType, string name = null)
		{
			l.NewTable();
			l.PushCopy(-1);
			l.SetField((int)LuaRegistry.Index, t.FullName);
			l.PushCopy(-1);
			l.SetGlobal(name ?? t.Name);
			l.RawGetInteger(LuaRegistry.Index, makeClass);
			l.PushCopy(-2);
			if (!ToLua.PushClass(l, baseType))
			{
				l.PushNil();
			}
			l.Call(2, 0);
		}

		public void RegFunction(string name, LuaCSFunction func) => Set(null, name, func);

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			Set(".get", name, get);
			Set(".set", name, set);
		}

		public void EndClass() => l.Pop(1);

		/// <summary>Puts func, wrapped, into the class table or its part.</summary>
		void Set(string part, string name, LuaCSFunction func)
		{
			if (func == null)
			{
				return;
			}
			if (part == null)
			{
				l.PushCopy(-1);
			}
			else
			{
				l.PushString(part);
				l.RawGet(-2);
			}
			KeraLua.LuaFunction withStatus = L =>
			{
				int n = func(L);
				Lua s = Lua.FromIntPtr(L);
				s.PushBoolean(n >= 0);
				s.Insert(n < 0 ? -2 : -n - 1);
				return n < 0 ? 2 : n + 1;
			};
			functions.Add(withStatus);
			l.PushString(name);
			l.RawGetInteger(LuaRegistry.Index, wrap);
			l.PushCFunction(withStatus);
			l.Call(1, 1);
			l.RawSet(-3);
			l.Pop(1);
		}
	}

	/// <summary>A value held in the Lua registry until Dispose.</summary>
	public class LuaBaseRef : IDisposable
	{
		internal readonly Lua l;
		internal int reference;

		internal LuaBaseRef(IntPtr L, int pos)
		{
			l = Lua.FromIntPtr(L).MainThread;
			l.PushCopy(pos);
			reference = l.Ref(LuaRegistry.Index);
		}

		public void Dispose() => l.Unref(LuaRegistry.Index, reference);
	}

	public class LuaTable : LuaBaseRef
	{
		internal LuaTable(IntPtr L, int pos) : base(L, pos) { }
	}

	public class LuaFunction : LuaBaseRef
	{
		internal LuaFunction(IntPtr L, int pos) : base(L, pos) { }

		public void Call(params object[] args)
		{
			l.RawGetInteger(LuaRegistry.Index, reference);
			foreach (object arg in args)
			{
				ToLua.Push(l.Handle, arg);
			}
			LuaState.Run(l, LuaStatus.OK, args.Length);
		}
	}

	/// <summary>Builds a delegate of type T that calls a Lua function, one builder for every delegate type.</summary>
	public static class DelegateTraits<T> where T : Delegate
	{
		public static T Create(LuaFunction func, LuaTable self = null)
		{
			ParameterExpression[] parameters = typeof(T).GetMethod("Invoke").GetParameters()
				.Select(p => Expression.Parameter(p.ParameterType)).ToArray();
			IEnumerable<Expression> args = parameters.Select(p => Expression.Convert(p, typeof(object)));
			if (self != null)
			{
				args = args.Prepend(Expression.Constant(self, typeof(object)));
			}
			return Expression.Lambda<T>(Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call"),
				Expression.NewArrayInit(typeof(object), args)), parameters).Compile();
		}
	}

	/// <summary>Reports errors as the value a registered function returns: its message sits on top of the stack.</summary>
	public static class LuaDLL
	{
		public static int lua_gettop(IntPtr L) => Lua.FromIntPtr(L).GetTop();

		public static double luaL_checknumber(IntPtr L, int pos)
		{
			return ToLua.Check(L, pos, "number", s => s.IsNumber(pos)).ToNumber(pos);
		}

		public static bool luaL_checkboolean(IntPtr L, int pos)
		{
			return ToLua.Check(L, pos, "boolean", s => s.Type(pos) == LuaType.Boolean).ToBoolean(pos);
		}

		public static void lua_pushstring(IntPtr L, string s) => Lua.FromIntPtr(L).PushString(s);

		public static void lua_pushnumber(IntPtr L, double n) => Lua.FromIntPtr(L).PushNumber(n);

		public static void lua_pushboolean(IntPtr L, bool b) => Lua.FromIntPtr(L).PushBoolean(b);

		public static int luaL_throw(IntPtr L, string message)
		{
			lua_pushstring(L, message);
			return -1;
		}

		/// <summary>Reports message where the receiver o is nil, and e's message otherwise.</summary>
		public static int toluaL_exception(IntPtr L, Exception e, object o = null, string message = null)
		{
			return luaL_throw(L, o == null && message != null ? message : e.Message);
		}
	}

	public static class ToLua
	{
		// Objects are pushed as userdata that hold their index here.
		static readonly List<object> objects = new List<object>();
		static readonly Dictionary<object, int> indices = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

		/// <summary>Returns the state if the value at pos passes, else throws the bad argument error.</summary>
		internal static Lua Check(IntPtr L, int pos, string expected, Func<Lua, bool> passes)
		{
			Lua l = Lua.FromIntPtr(L);
			if (!passes(l))
			{
				throw new LuaException($"bad argument #{pos} ({expected} expected, got {l.TypeName(pos)})");
			}
			return l;
		}

		public static void CheckArgsCount(IntPtr L, int count)
		{
			int top = LuaDLL.lua_gettop(L);
			if (top != count)
			{
				throw new LuaException($"{count} arguments expected, got {top}");
			}
		}

		public static object ToObject(IntPtr L, int pos)
		{
			Lua l = Lua.FromIntPtr(L);
			return l.Type(pos) == LuaType.UserData ? objects[Marshal.ReadInt32(l.ToUserData(pos))] : null;
		}

		public static object CheckObject(IntPtr L, int pos, Type type)
		{
			object o = ToObject(L, pos);
			Check(L, pos, type.Name, s => type.IsInstanceOfType(o));
			return o;
		}

		public static object CheckObject<T>(IntPtr L, int pos) => CheckObject(L, pos, typeof(T));

		public static string CheckString(IntPtr L, int pos) => Check(L, pos, "string", s => s.IsString(pos)).ToString(pos, false);

		public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
		{
			Check(L, pos, "function", s => s.Type(pos) == LuaType.Function);
			return new LuaFunction(L, pos);
		}

		public static LuaTable CheckLuaTable(IntPtr L, int pos)
		{
			Check(L, pos, "table", s => s.Type(pos) == LuaType.Table);
			return new LuaTable(L, pos);
		}

		/// <summary>A pushed T comes back as it is; a Lua function becomes a T that calls it.</summary>
		public static Delegate CheckDelegate<T>(IntPtr L, int pos) where T : Delegate
		{
			if (ToObject(L, pos) is T d)
			{
				return d;
			}
			Check(L, pos, typeof(T).Name, s => s.Type(pos) == LuaType.Function);
			return DelegateTraits<T>.Create(new LuaFunction(L, pos));
		}

		/// <summary>Pushes the class table of t or of its nearest registered base type; false, pushing nothing, where there is none.</summary>
		internal static bool PushClass(Lua l, Type t)
		{
			for (; t != null; t = t.BaseType)
			{
				if (l.GetField(LuaRegistry.Index, t.FullName) == LuaType.Table)
				{
					return true;
				}
				l.Pop(1);
			}
			return false;
		}

		public static void PushObject(IntPtr L, object o)
		{
			Lua l = Lua.FromIntPtr(L);
			if (o == null)
			{
				l.PushNil();
				return;
			}
			if (!indices.TryGetValue(o, out int index))
			{
				indices[o] = index = objects.Count;
				objects.Add(o);
			}
			Marshal.WriteInt32(l.NewUserData(sizeof(int)), index);
			if (PushClass(l, o.GetType()))
			{
				l.SetMetaTable(-2);
			}
		}

		public static void PushSealed(IntPtr L, object o) => PushObject(L, o);

		public static void Push(IntPtr L, object o)
		{
			Lua l = Lua.FromIntPtr(L);
			switch (o)
			{
				case string s:
					l.PushString(s);
					break;
				case LuaBaseRef r:
					l.RawGetInteger(LuaRegistry.Index, r.reference);
					break;
				default:
					PushObject(L, o);
					break;
			}
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int op_ToString(IntPtr L)
		{
			LuaDLL.lua_pushstring(L, ToObject(L, 1)?.ToString());
			return 1;
		}
	}
}
