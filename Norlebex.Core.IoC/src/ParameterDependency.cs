/*
 * Pairs a required parameter type with an optional instance name; a null type throws
 * ArgumentNullException at construction, while a null name is accepted.
 */
using System;


namespace Norlebex.Core.IoC
{
	public class ParameterDependency
	{
		public ParameterDependency(Type parameterType, string instanceName)
		{
			ParameterType = parameterType.ArgumentNotNull("parameterType");
			InstanceName = instanceName;
		}


		public Type ParameterType { get; private set; }
		public string InstanceName { get; private set; }
	}
}
