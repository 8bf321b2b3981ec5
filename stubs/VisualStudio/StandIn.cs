// Stand-in for Visual Studio: Castle's DynamicProxy makes an object that answers for an interop
// interface and hands each call to the member of the same name on a class of this folder. A
// member that the class does not write throws NotImplementedException.
using System;
using System.Reflection;
using Castle.DynamicProxy;

namespace VisualStudio
{
	internal class StandIn : IInterceptor
	{
		private static ProxyGenerator m_generator = new ProxyGenerator();
		private object m_target;

		private StandIn(object target)
		{
			m_target = target;
		}

		public static T Make<T>(object target)
		{
			return (T)m_generator.CreateInterfaceProxyWithoutTarget(typeof(T), new StandIn(target));
		}

		public void Intercept(IInvocation invocation)
		{
			MethodInfo method = m_target.GetType().GetMethod(invocation.Method.Name);
			if (method == null)
			{
				throw new NotImplementedException(invocation.Method.DeclaringType.Name + "." + invocation.Method.Name);
			}

			try
			{
				invocation.ReturnValue = method.Invoke(m_target, invocation.Arguments);
			}
			catch (TargetInvocationException e)
			{
				// The caller sees the stand-in's own exception, as it would see Visual Studio's
				throw e.InnerException;
			}
		}
	}
}
