using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.ComponentModel;
using Beldetor.Base.Entities;

namespace Beldetor.Base.Entities {
	/// <summary>
	/// Provides methods to access properties of entities of unknown types.
	/// </summary>
	public static class EntityHelper {
		#region constants
		/// <summary>
		/// Binding flags to detect fields and properties - members with regular private member
		/// fields are successfully detected.
		/// </summary>
		public const BindingFlags MemberAccess = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
		#endregion

		#region methods
		/// <summary>
		/// Gets the <see cref="ISupportStatus"/> status of an entity.
		/// </summary>
		/// <param name="entity">entity to get status of, 
		/// <see cref="Nullable"/>&lt;<see cref="EntityStatus"/>&gt;(), if the entity does not support status</param>
		public static EntityStatus? GetEntityStatus(object entity) {
			ISupportStatus supportStatus = entity as ISupportStatus;
			if (supportStatus != null) {
				return supportStatus.Status;
			}
			return null;
		}

		/// <summary>
		/// Gets whether an object reports errors - works with <see cref="DataRow"/>,
		/// <see cref="DataRowView"/> and <see cref="IExtendedDataErrorInfo"/>.
		/// </summary>
		/// <param name="item">item of one of the types validated by this method</param>
		public static bool? HasErrors(object item) {
			if (item == null) {
				throw new ArgumentNullException("item");
			}

			IExtendedDataErrorInfo errorInfo = item as IExtendedDataErrorInfo;
			if (errorInfo != null) {
				return errorInfo.HasErrors();
			}

			DataRowView drw = item as DataRowView;
			if (drw != null) {
				return drw.Row.HasErrors;
			}

			DataRow dr = item as DataRow;
			if (dr != null) {
				return dr.HasErrors;
			}

			return null;
		}

		/// <summary>
		/// Maps both null and DBNull to nullValue, so a missing database value can be read as a
		/// typed default. Other values are cast directly, so a mismatched type throws
		/// InvalidCastException.
		/// </summary>
		public static TResult GetPropertyValue<TResult>(object entity, string property, TResult nullValue) {
			object o = GetPropertyValue(entity, property);
			if (o == null || o == DBNull.Value) {
				return nullValue;
			}
			return (TResult)o;
		}

		/// <summary>
		/// Gets a property value from an unknown entity type.
		/// </summary>
		/// <typeparam name="TResult">return type</typeparam>
		/// <param name="entity">entity instance of type <b>Type</b></param>
		/// <param name="property">property path from <paramref name="entity"/> to the
		/// desired property</param>
		/// <returns>result value of type <typeparamref name="TResult"/></returns>
		public static TResult GetPropertyValue<TResult>(object entity, string property) {
			return (TResult)GetPropertyValue(entity, property);
		}

		/// <summary>
		/// Gets a property value from an unknown entity type.
		/// </summary>
		/// <param name="entity">entity instance of type <typeparamref name="Type"/></param>
		/// <param name="property">property path from <paramref name="entity"/> to the
		/// desired property</param>
		/// <returns>result value of type <typeparamref name="Type"/></returns>
		public static object GetPropertyValue(object entity, string property) {
			object value;
			if (TryGetPropertyValue(entity, property, out value)) {
				return value;
			}
			// Throws when any segment of the path cannot be resolved or the entity is null with a
			// non-empty path.
			throw new ArgumentException("Could not find property '" + property + "'!");
		}

		/// <summary>
		/// Tries to resolve the type of a property path. Imagine you have a collection of <see cref="DataRow"/>
		/// where each <see cref="DataRow"/> <b>Row</b> contains a property <b>Item</b> pointing to an object
		/// of type <typeparamref name="X"/> which contains <b>Type</b> property of type <see cref="String"/>.
		/// Then resolving the type of the path <b>Item.Type</b> of one of the objects would result in the type <see cref="String"/>.
		/// </summary>
		/// <param name="type">A <see cref="Type"/> representing the starting type.</param>
		/// <param name="property">The path to evaluate the type of.</param>
		/// <param name="propertyType">The type of the path</param>
		/// <returns>resolves whether the type of the property <paramref name="property"/> could be resolved</returns>
		/// <exception cref="Exception">if <paramref name="type"/> is <b>null</b></exception>
		public static bool TryGetPropertyType(Type type, string property, out Type propertyType) {
			if (string.IsNullOrEmpty(property)) {
				propertyType = type;
				return true;
			}

			string subProperty = null;

			// test if nested property
			int p = property.IndexOf(".");
			// "A.B" gives property "A" and subProperty "B"; "A." gives a null subProperty and
			// resolves "A" only.
			if (p >= 0) {
				subProperty = (p + 1) < property.Length ? property.Substring(p + 1) : null;
				property = property.Substring(0, p);
			}

			Type resultType = null;

			// Only public members are found, because GetField and GetProperty are called without
			// binding flags. A field wins over a property of the same name.
			FieldInfo fieldInfo = type.GetField(property);
			if (fieldInfo != null) {
				resultType = fieldInfo.FieldType;
			}
			else {
				PropertyInfo propertyInfo = type.GetProperty(property);
				if (propertyInfo != null) {
					resultType = propertyInfo.PropertyType;
				}
			}

			if (resultType == null) {
				propertyType = null;
				return false;
			}

			if (!string.IsNullOrEmpty(subProperty)) {
				return TryGetPropertyType(resultType, subProperty, out propertyType);
			}

			propertyType = resultType;
			return true;
		}

		enum ParseParametersState : byte {
			WaitForParameter, StringParameter, NumericParameter, WaitForComma
		}

		/// <summary>
		/// Splits a bracket argument list such as "\"x\", 5" into tokens. String tokens keep their
		/// quotes so MatchParameters can tell them apart from numbers. On any error the list is
		/// cleared and false is returned.
		/// </summary>
		static bool ParseParameters(string input, IList<string> parameters) {
			if (input == null) {
				throw new ArgumentNullException("input");
			}

			StringBuilder stringParameter = new StringBuilder();
			StringBuilder numericParameter = new StringBuilder();

			ParseParametersState state = ParseParametersState.WaitForParameter;

			foreach (char c in input) {
				switch (state) {
					case ParseParametersState.WaitForParameter:
						if(!Char.IsWhiteSpace(c)) {
							switch(c) {
								case '"':
									state = ParseParametersState.StringParameter;
									stringParameter.Remove(0, stringParameter.Length);
									break;
								// A leading comma or two commas in a row mean an empty argument,
								// which is rejected.
								case ',':
									parameters.Clear();
									return false;
								default:
									numericParameter.Remove(0, numericParameter.Length);
									numericParameter.Append(c);
									state = ParseParametersState.NumericParameter;
									break;
							}
						}
						break;
					case ParseParametersState.StringParameter:
						if(c == '"') {
							// There is no escape sequence, so a quote always ends the string.
							parameters.Add("\"" + stringParameter.ToString() + "\"");
							state = ParseParametersState.WaitForComma;
						}
						else {
							stringParameter.Append(c);
						}
						break;
					case ParseParametersState.NumericParameter:
						if(Char.IsWhiteSpace(c)) {
							parameters.Add(numericParameter.ToString());
							state = ParseParametersState.WaitForComma;
						}
						else if(c == ',') {
							parameters.Add(numericParameter.ToString());
							state = ParseParametersState.WaitForParameter;
						}
						else {
							numericParameter.Append(c);
						}
						break;
					case ParseParametersState.WaitForComma:
						if(!Char.IsWhiteSpace(c)) {
							if (c == ',') {
								state = ParseParametersState.WaitForParameter;
							}
							else {
								parameters.Clear();
								return false;
							}
						}
						break;
				}
			}

			// Input that ends inside a string literal, with no closing quote, fails here.
			// Unfinished numbers are still added.
			switch(state) {
				case ParseParametersState.WaitForParameter:
					break;
				case ParseParametersState.NumericParameter:
					parameters.Add(numericParameter.ToString());
					break;
				case ParseParametersState.WaitForComma:
					break;
				default:
					parameters.Clear();
					return false;
			}


			return true;
		}

		/// <summary>
		/// One step of a property path. SetValue returns false where the step cannot be assigned.
		/// </summary>
		public interface IAccessor {
			bool GetValue(object entity, out object value);
			bool SetValue(object entity, object value);
			Type Type {
				get;
			}
		}

		/// <summary>
		/// Stands for the entity itself when the path is empty. It cannot be set.
		/// </summary>
		class DirectAccessor : IAccessor {
			private Type type;

			public DirectAccessor(Type type) {
				this.type = type;
			}

			#region IAccessor Members

			public bool GetValue(object entity, out object value) {
				value = entity;
				return true;
			}

			public bool SetValue(object entity, object value) {
				return false;
			}

			#endregion

			#region IAccessor Members


			public Type Type {
				get { return type; }
			}

			#endregion
		}

		/// <summary>
		/// Reads and writes by a fixed index. The list captured in the constructor is never used;
		/// the entity passed in is cast to IList instead.
		/// </summary>
		class ListAccessor : IAccessor {
			private IList list;
			private int index;

			public ListAccessor(IList list, int index) {
				this.list = list;
				this.index = index;
				this.Type = typeof(object);
			}

			#region IAccessor Members

			public bool GetValue(object entity, out object value) {
				value = ((IList)entity)[index];
				return true;
			}

			public bool SetValue(object entity, object value) {
				((IList)entity)[index] = value;
				return true;
			}

			public Type Type {
				get;
				private set;
			}

			#endregion
		}

		class FieldAccessor : IAccessor {
			private FieldInfo fieldInfo;

			public FieldAccessor(FieldInfo fieldInfo) {
				this.fieldInfo = fieldInfo;
			}

			#region IAccessor Members

			public bool GetValue(object entity, out object value) {
				value = fieldInfo.GetValue(entity);
				return true;
			}

			public bool SetValue(object entity, object value) {
				fieldInfo.SetValue(entity, value);
				return true;
			}

			#endregion

			#region IAccessor Members


			public Type Type {
				get { return fieldInfo.FieldType; }
			}

			#endregion
		}



		class PropertyAccessor : IAccessor {
			private PropertyInfo propertyInfo;
			private object[] parameters;

			public PropertyAccessor(PropertyInfo propertyInfo, object[] parameters) {
				this.propertyInfo = propertyInfo;
				this.parameters = parameters;
			}

			#region IAccessor Members

			public bool GetValue(object entity, out object value) {
				value = propertyInfo.GetValue(entity, parameters);
				return true;
			}

			public bool SetValue(object entity, object value) {
				propertyInfo.SetValue(entity, value, parameters);
				return true;
			}

			#endregion

			#region IAccessor Members


			public Type Type {
				get { return propertyInfo.PropertyType; }
			}

			#endregion
		}

		/// <summary>
		/// Stands for a method call with fixed arguments, for example "Get(1)". It is read-only.
		/// </summary>
		class MethodAccessor : IAccessor {
			private MethodInfo methodInfo;
			private object[] parameters;

			public MethodAccessor(MethodInfo methodInfo, object[] parameters) {
				this.methodInfo = methodInfo;
				this.parameters = parameters;
			}

			#region IAccessor Members

			public bool GetValue(object entity, out object value) {
				value = methodInfo.Invoke(entity, parameters);
				return true;
			}

			public bool SetValue(object entity, object value) {
				return false;
			}

			#endregion

			#region IAccessor Members


			public Type Type {
				get { return methodInfo.ReturnType; }
			}

			#endregion
		}

		enum ExtractMemberResult : byte {
			Property,
			Method,
			Error
		}

		/// <summary>
		/// Cuts "Name[args]" or "Name(args)" down to "Name" and fills parameters. Square brackets
		/// give a property (indexer) and round ones a method. Square brackets are checked first.
		/// </summary>
		static ExtractMemberResult ExtractMember(ref string property, IList<string> parameters) {
			ExtractMemberResult memberType = ExtractMemberResult.Property;
			string closingBracket = null;

			int p = property.IndexOf('[');
			if (p >= 0) {
				closingBracket = "]";
			}
			else {
				p = property.IndexOf('(');
				if (p >= 0) {
					memberType = ExtractMemberResult.Method;
					closingBracket = ")";
				}
			}

			if (closingBracket != null) {
				// Needs at least one character between the brackets, so "Item[]" and "Foo()" are
				// rejected as errors.
				if ((property.Length > (p + 2)) && property.EndsWith(closingBracket)) {
					string p3 = property.Substring(p + 1, property.Length - p - 2);
					property = property.Substring(0, p);
					if (!ParseParameters(p3, parameters)) {
						return ExtractMemberResult.Error;
					}
				}
				else {
					return ExtractMemberResult.Error;
				}
			}

			return memberType;
		}

		/// <summary>
		/// Converts the tokens to the member's parameter types. The counts must match exactly, and
		/// string parameters must be quoted tokens.
		/// </summary>
		static bool MatchParameters(IList<ParameterInfo> parameterInfos, IList<string> stringParameters, out object[] parameters) {
			if (parameterInfos.Count != stringParameters.Count) {
				parameters = null;
				return false;
			}

			object[] realParameters = new object[parameterInfos.Count];

			for (int i = 0; i < parameterInfos.Count; i++) {
				// special case: strings
				if (parameterInfos[i].ParameterType == typeof(string)) {
					if (stringParameters[i].StartsWith("\"")) {
						// Strips the surrounding quotes: "\"ab\"" gives ab.
						realParameters[i] = stringParameters[i].Substring(1, stringParameters[i].Length - 2);
					}
					else {
						parameters = null;
						return false;
					}
				}
				else {
					// try to find conversion from string to parameter type
					TypeConverter typeConverter = TypeDescriptor.GetConverter(parameterInfos[i].ParameterType);
					if (typeConverter != null && typeConverter.CanConvertFrom(typeof(string))) {
						// Numbers are converted with the converter's current-culture parsing. A
						// token the converter cannot parse throws here rather than returning
						// false.
						realParameters[i] = typeConverter.ConvertFromString(stringParameters[i]);
					}
					else {
						parameters = null;
						return false;
					}
				}
			}

			parameters = realParameters;
			return true;
		}

		/// <summary>
		/// Resolves a single path segment. It includes non-public and static members because of
		/// MemberAccess. Overloads whose parameters do not match are skipped, and the first match
		/// wins.
		/// </summary>
		public static IAccessor GetAccessor(Type entityType, string property) {
			List<string> stringParameters = new List<string>();
			string propertyToAccess = property;

			ExtractMemberResult member = ExtractMember(ref propertyToAccess, stringParameters);
			if (member == ExtractMemberResult.Error) {
				return null;
			}

			foreach (MemberInfo memberInfo in entityType.GetMember(propertyToAccess, MemberAccess)) {
				if (member == ExtractMemberResult.Property) {
					// analyze field
					FieldInfo fieldInfo = memberInfo as FieldInfo;
					if (fieldInfo != null) {
						return new FieldAccessor(fieldInfo);
					}

					// analyze properties
					PropertyInfo propertyInfo = memberInfo as PropertyInfo;
					if (propertyInfo != null) {
						object[] propertyParameters;
						if (!MatchParameters(propertyInfo.GetIndexParameters(), stringParameters, out propertyParameters)) {
							continue;
						}
						return new PropertyAccessor(propertyInfo, propertyParameters);
					}
				}
				else {
					MethodInfo methodInfo = memberInfo as MethodInfo;
					if (methodInfo != null) {
						object[] methodParameters;
						if (!MatchParameters(methodInfo.GetParameters(), stringParameters, out methodParameters)) {
							continue;
						}
						return new MethodAccessor(methodInfo, methodParameters);
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Tries to get a property value for an entity.
		/// </summary>
		/// <param name="value">set to the property value, if <paramref name="entity"/> is <b>null</b> and
		/// <paramref name="property"/> is not emtpy <b>null</b> is set</param>
		/// <returns><b>true</b>, if the value could be retrieved 
		/// or if <paramref name="entity"/> is <b>null</b> and <paramref name="property"/> is empty;
		/// <b>false</b> otherwise</returns>
		public static bool TryGetPropertyValue(object entity, string property, out object value) {
			Type entityType;
			return TryGetPropertyValue(entity, property, out value, out entityType, null);
		}

		/// <summary>
		/// Try to get the property value of an property path, including the top level type ofthe path.
		/// </summary>
		public static bool TryGetPropertyValue(object entity, string property, out object resultValue, out Type resultType, EntityPath entityPathChain) {
			// A null entity can only yield itself, which is the empty path.
			if (entity == null) {
				if (string.IsNullOrEmpty(property)) {
					resultValue = null;
					resultType = typeof(object);
					return true;
				}
				else {
					resultValue = null;
					resultType = null;
					return false;
				}
			}

			// first, check data row
			DataRow row = entity as DataRow;
			if (row == null) {
				DataRowView drw = entity as DataRowView;
				if (drw != null) {
					row = drw.Row;
				}
			}

			if (row != null) {
				// Data rows are looked up by column name only. Nested paths and members of the row
				// object are not reached. DBNull is returned as null.
				if (row.Table.Columns.Contains(property)) {
					resultType = row.Table.Columns[property].DataType;
					if (row[property] == DBNull.Value) {
						resultValue = null;
					}
					else {
						resultValue = row[property];
					}
					return true;
				}
				else {
					resultValue = null;
					resultType = null;
					return false;
				}
			}

			// direct field/property
			if (entityPathChain == null) {
				entityPathChain = new EntityPath();
			}

			if (GetAccessor(entity.GetType(), property, entityPathChain)) {
				resultType = entityPathChain.ResultType;
				if (!entityPathChain.DataBind(entity)) {
					resultValue = null;
					return false;
				}
				resultValue = entityPathChain.EntityValue;
				return true;
			}
			else {
				resultValue = null;
				resultType = null;
				return false;
			}
		}

		public static bool GetAccessor(Type entityType, string property, EntityPath entityPathChain) {
			return GetAccessor(entityType, property, null, null, entityPathChain);
		}

		/// <summary>
		/// Builds the chain one segment at a time, recursing on each member's declared type.
		/// forcedType replaces the declared type once propertyToForce has been used up along the
		/// path, which lets a path reach members of a runtime subtype.
		/// </summary>
		public static bool GetAccessor(Type entityType, string property, Type forcedType, string propertyToForce, EntityPath entityPathChain) {
			if (entityType == null) {
				throw new ArgumentNullException("entityType");
			}

			if (entityPathChain == null) {
				throw new ArgumentNullException("entityPathChain");
			}

			if (property != null) {
				property = property.Trim();
			}

			if (forcedType != null) {
				if (string.IsNullOrEmpty(propertyToForce)) {
					entityType = forcedType;
					forcedType = null;
				}
				else if (!string.IsNullOrEmpty(property)) {
					// StartsWith compares the whole remaining path, not per segment, so "Ab" also
					// matches a propertyToForce of "A".
					if (property.StartsWith(propertyToForce)) {
						int i = propertyToForce.IndexOf(".");
						if (i < 0) {
							propertyToForce = null;
						}
						else {
							propertyToForce = propertyToForce.Substring(i + 1);
						}
					}
					else {
						forcedType = null;
					}
				}
			}

			if (string.IsNullOrEmpty(property)) {
				entityPathChain.Add(new EntityPathItem(entityType, new DirectAccessor(entityType), null));
				return true;
			}

			int periodIndex = property.IndexOf(".");

			string subProperty;

			// A leading dot (index 0) or a trailing dot leaves the segment undivided, so it then
			// fails member lookup.
			if (periodIndex > 0 && (periodIndex + 1) < property.Length) {
				subProperty = property.Substring(periodIndex + 1);
				property = property.Substring(0, periodIndex);
			}
			else {
				subProperty = null;
			}

			IAccessor accessor = GetAccessor(entityType, property);
			if (accessor != null) {
				entityPathChain.Add(new EntityPathItem(entityType, accessor, property));

				if(string.IsNullOrEmpty(subProperty)) {
					return true;
				}

				return GetAccessor(accessor.Type, subProperty, forcedType, propertyToForce, entityPathChain);
			}
			else {
				return false;
			}
		}

		/// <summary>
		/// Sets a property value for an entity.
		/// </summary>
		/// <param name="entity">entity containing the property value</param>
		/// <param name="property">property path of the muteable property</param>
		/// <param name="value">value to set to the muteable property</param>
		/// <exception cref="Exception">failed to set the property</exception>
		public static void SetPropertyValue(object entity, string property, object value) {
			if (!TrySetPropertyValue(entity, property, value)) {
				throw new ArgumentException("Error while setting value for '" + property + "'!");
			}
		}

		public static bool TrySetPropertyValue(object entity, string property, object value, EntityPath entityPathChain) {
			if (entity == null) {
				throw new ArgumentNullException("entity");
			}

			if (property == null) {
				throw new ArgumentNullException("property");
			}

			// An empty path would only reach the entity itself, which cannot be set.
			if (property.Length == 0) {
				throw new ArgumentException("Empty 'property' not supported!");
			}

			if (entityPathChain == null) {
				entityPathChain = new EntityPath();
			}

			if (!GetAccessor(entity.GetType(), property, entityPathChain)) {
				return false;
			}

			if (entityPathChain.DataBind(entity)) {
				entityPathChain.EntityValue = value;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Try to set a property value of an entity.
		/// </summary>
		public static bool TrySetPropertyValue(object entity, string property, object value) {
			return TrySetPropertyValue(entity, property, value, null);
		}

		/// <summary>
		/// Merges the values of a source object into a destination object.
		/// </summary>
		/// <remarks>
		/// A symmetric merge is not possible, because the two objects will generally differ
		/// in there read only properties.
		/// </remarks>
		/// <param name="destination">the object values are copied to</param>
		/// <param name="source">the object values are copied from</param>
		/// <param name="mergeOptions">options for copying values and satisfying constraints</param>
		public static MergeResult Merge(object destination, object source, MergeOption mergeOptions) {
			if (destination == null) {
				throw new ArgumentNullException("destination");
			}

			if (source == null) {
				throw new ArgumentNullException("source");
			}

 			MergeResult mergeResult = MergeResult.OK;

			// check if destination object is mergeable and give it a chance to handle the merge
			IMergeable mergeable = destination as IMergeable;
			if (mergeable != null) {
				mergeResult = mergeable.Merge(source, mergeOptions);

				// Returns early when IMergeable reports no OK flag. Otherwise the generic
				// reflection copy below still runs after the custom merge.
				if ((mergeResult & MergeResult.OK) == 0) {
					return mergeResult;
				}
			}
			else {
				// check if destination DataRow and process manual merge
				DataRow destRow = null;

				DataRowView destView = destination as DataRowView;
				if (destView != null) {
					destRow = destView.Row;
				}

				// destRow is only set from a DataRowView, so merging into a view always throws
				// while a plain DataRow falls through to reflection.
				if (destRow != null) {
					throw new ApplicationException("This method is not implemented yet!");
				}
			}

			Type sourceType = source.GetType();
			Type destinationType = destination.GetType();

			bool copyValuesDirectly = false;

			// if merging requires exactly the same record types check it
			if ((mergeOptions & MergeOption.RequireExactRecordType) > 0) {
				if (sourceType == destinationType) {
					copyValuesDirectly = true;
				}
				else {
					return MergeResult.RecordTypesDoNotMatch;
				}
			}
			// if merging requires at least polymorphic matching
			else if ((mergeOptions & MergeOption.RequirePolymorphicRecordType) > 0) {
				// Checks that the source derives from the destination type, so every destination
				// property also exists on the source.
				if (destinationType.IsAssignableFrom(sourceType)) {
					copyValuesDirectly = true;
				}
				else {
					return MergeResult.RecordTypesDoNotMatch;
				}
			}

			if ((mergeOptions & MergeOption.CheckStatusConflict) > 0) {
				ISupportStatus supportStatus = destination as ISupportStatus;
				if (supportStatus != null) {
					// Any status above OK, for example a modified or deleted one, blocks the merge
					// so pending changes are not overwritten.
					if (supportStatus.Status > EntityStatus.OK) {
						return MergeResult.RecordStatusConflicts;
					}
				}
			}

			// now we check if we can copy the values directly
			BindingFlags bindingFlags = BindingFlags.GetProperty | BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public;
			if (copyValuesDirectly) {
				// Indexers are skipped since they cannot be read without arguments. Read-only
				// destination properties are skipped as well.
				foreach (PropertyInfo destinationProperty in destinationType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.FlattenHierarchy)) {
					if (destinationProperty.GetIndexParameters().Length == 0 && destinationProperty.CanWrite) {
						destinationProperty.SetValue(destination, destinationProperty.GetValue(source, null), null);
					}
				}
			}
			else {
				// otherwise this is more involved
				Dictionary<PropertyInfo, object> setQueue = new Dictionary<PropertyInfo, object>();

				foreach (PropertyInfo destinationProperty in destinationType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.FlattenHierarchy)) {
					if (destinationProperty.GetIndexParameters().Length == 0 && destinationProperty.CanWrite) {
						PropertyInfo sourceProperty = sourceType.GetProperty(destinationProperty.Name, bindingFlags);

						// test if property exists and types match
						if (sourceProperty != null && sourceProperty.GetIndexParameters().Length == 0 && destinationProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType)) {
							// queue the value to set it later
							if ((mergeOptions & MergeOption.AtomicOperation) == 0) {
								object value = sourceProperty.GetValue(source, null);
								setQueue.Add(destinationProperty, value);
							}
							// otherwise copy the property value immediately
							else {
								destinationProperty.SetValue(destination, sourceProperty.GetValue(source, null), null);
							}
						}
						else if ((mergeOptions & MergeOption.AtomicOperation) == 0) {
							// quit before any value has been set
							return MergeResult.RecordTypesDoNotMatch;
						}
					}
				}

				if ((mergeOptions & MergeOption.AtomicOperation) == 0) {
					// set values if queue was used
					foreach(KeyValuePair<PropertyInfo, object> setProperty in setQueue) {
						setProperty.Key.SetValue(destination, setProperty.Value, null);
					}
				}
			}

			return MergeResult.OK;
		}
		#endregion
		
		/// <summary>
		/// Creates a shallow copy of an entity by copying all readable and writable properties.
		/// </summary>
		public static TItem CreateShallowCopy<TItem>(TItem toCopy) where TItem : new() {
			// Only public instance properties are copied. Reference values are shared, not cloned.
			TItem toReturn = new TItem();
			PropertyInfo[] propertyInfos = toCopy.GetType().GetProperties();
			foreach (PropertyInfo propertyInfo in propertyInfos) {
				if (propertyInfo.CanRead && propertyInfo.CanWrite && propertyInfo.GetIndexParameters().Length == 0) {
					object value = GetPropertyValue(toCopy, propertyInfo.Name);
					SetPropertyValue(toReturn, propertyInfo.Name, value);
				}
			}
			return toReturn;
		}
	}
}
