// Replacement for the Pixel Crushers SymbolExtensions helper: the MethodInfo of the method called in a lambda,
// as in Lua.RegisterFunction("Name", this, SymbolExtensions.GetMethodInfo(() => Name(null))).
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PixelCrushers.DialogueSystem
{
    public static class SymbolExtensions
    {
        public static MethodInfo GetMethodInfo(Expression<Action> expression)
        {
            var call = expression.Body as MethodCallExpression;
            if (call == null) throw new ArgumentException("The expression is not a method call.", nameof(expression));
            return call.Method;
        }
    }
}
