/*
 * Reflection helper: a constructor looks up a type by full name in the executing assembly and
 * creates an instance, optionally with constructor arguments; setObject replaces the instance and
 * its type; the run, get and set methods then reach public methods and fields of that instance by
 * name, returning null or doing nothing when the lookup or call throws.
 */
using System;
using System.Reflection;

namespace wr_DBPSRU1
{
	public class wr_getObject
	{
		public	Object     _obj;
		public	Type       _rType;

		public wr_getObject(String cClassName)
		{
			Assembly _Assembly = Assembly.GetExecutingAssembly();
			// Assembly.GetType returns null for an unknown name and CreateInstance then throws, so
			// the constructor fails rather than holding a null instance.
			_rType             = _Assembly.GetType(cClassName);
			_obj               = Activator.CreateInstance(_rType);
		}

		public wr_getObject(String cClassName, Object[] aPara)
		{
			Assembly _Assembly = Assembly.GetExecutingAssembly();
			_rType             = _Assembly.GetType(cClassName);
			_obj               = Activator.CreateInstance(_rType, aPara);
		}

		public Object getObject()
		{
			return _obj;
		}

		public void setObject(Object obj)
		{
			_rType  = obj.GetType();
			_obj    = obj;
		}

		public Object runMethod(String cMethodName)
		{
			try
			{
				MethodInfo oInfo = _rType.GetMethod(cMethodName);
				return oInfo.Invoke(_obj, null);
			}
			catch (Exception ex){}
			return null;
		}

		public Object runMethod(String cMethodName, object[] aPara)
		{
			try
			{
				// GetMethod by name alone throws for an overloaded name, and an exception inside
				// the invoked method arrives wrapped; both are caught, so null can mean failure or
				// a method that returned null.
				MethodInfo oInfo = _rType.GetMethod(cMethodName);
				return oInfo.Invoke(_obj, aPara);
			}
			catch (Exception ex){}
			return null;
		}

		public Object getField(String cFieldName)
		{
			try
			{
				FieldInfo fInfo  = _rType.GetField(cFieldName);
				return fInfo.GetValue(_obj);
			}
			catch (Exception ex){}
			return null;
		}

		public void setField(String cFieldName, Object oValue)
		{
			try
			{
				FieldInfo fInfo  = _rType.GetField(cFieldName);
				fInfo.SetValue(_obj, oValue);
			}
			catch (Exception ex){}
		}
    }
}
