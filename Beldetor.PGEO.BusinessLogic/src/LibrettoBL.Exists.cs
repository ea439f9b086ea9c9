using System;
using System.Collections.Generic;

namespace Beldetor.PGEO.BusinessLogic
{
	/// <summary>
	/// The business logic class associated to the entity: Libretto
	/// </summary>
	public partial class LibrettoBL : Beldetor.PGEO.BusinessLogicInterface.ILibrettoBL, Beldetor.Base.BusinessLogic.IBusinessLogic
	{
			/// <summary>
            ///      Retrieves the entities of the type: UtenteUfficio filtered using the specified filter informations.
            /// </summary>
            /// <param name="nominativo">
            ///      The criteria to use to filter the instances to retrieve.
            /// </param>
            /// <param name="ufficio">
            ///      The criteria to use to filter the instances to retrieve.
            /// </param>
            /// <param name="fromIndex">
            ///      The index of the first instance to retrieve.
            /// </param>
            /// <param name="toIndex">
            ///      The index of the last instance to retrieve.
            /// </param>
            /// <param name="result">
            ///      The result list of type UtenteUfficio to return.
            /// </param>
            /// <param name="count">
            ///      The total number of instances corresponding to the filter informations.
            /// </param>
            /// <param name="connectionString">
            ///      The connection to use.
            /// </param>
            public IList<Beldetor.PGEO.Entities.UtenteUfficio> ReadUtentiUfficioByFilter(
        		    System.String nominativo,
		    System.Int64 ufficio,
		    Nullable<System.Int64> fromIndex,
		    Nullable<System.Int64> toIndex,
		    IList<Beldetor.PGEO.Entities.UtenteUfficio> result,
		    out long count,
		    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
                // The non-generic entry point fixes TItem to UtenteUfficio and passes every
                // argument through unchanged. Paging, filtering and the total count are therefore
                // decided entirely by the generic overload and the DAO behind it.
                return this.ReadUtentiUfficioByFilter<Beldetor.PGEO.Entities.UtenteUfficio>(nominativo, ufficio, fromIndex, toIndex, result, out count, connectionString);
            }
			/// <summary>
            ///      Retrieves the entities of the type: UtenteUfficio filtered using the specified filter informations.
            /// </summary>
            /// <param name="nominativo">
            ///      The criteria to use to filter the instances to retrieve.
            /// </param>
            /// <param name="ufficio">
            ///      The criteria to use to filter the instances to retrieve.
            /// </param>
            /// <param name="fromIndex">
            ///      The index of the first instance to retrieve.
            /// </param>
            /// <param name="toIndex">
            ///      The index of the last instance to retrieve.
            /// </param>
            /// <param name="result">
            ///      The result list of type UtenteUfficio to return.
            /// </param>
            /// <param name="count">
            ///      The total number of instances corresponding to the filter informations.
            /// </param>
            public IList<TItem> ReadUtentiUfficioByFilter<TItem>(
			    System.String nominativo,
			    System.Int64 ufficio,
			    Nullable<System.Int64> fromIndex,
			    Nullable<System.Int64> toIndex,
			    IList<TItem> result,
			    out long count) where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
            {
                // When no connection is given, ConnectionString.Default is used. This lets callers
                // use the generic form without choosing a database, while the overload below
                // accepts an explicit one.
                return this.ReadUtentiUfficioByFilter<TItem>(nominativo, ufficio, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            /// <summary>
            /// This is the single place where the query leaves the business layer. The other two
            /// overloads funnel into it, so a change to the DAO call here affects all of them.
            /// </summary>
            public IList<TItem> ReadUtentiUfficioByFilter<TItem>(
			    System.String nominativo,
			    System.Int64 ufficio,
			    Nullable<System.Int64> fromIndex,
			    Nullable<System.Int64> toIndex,
			    IList<TItem> result,
			    out long count,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
            {
			    // The user DAO assigns count as the total number of matches for the filter,
			    // independent of fromIndex and toIndex, so that callers can page. The list
			    // returned is the DAO's result. The result argument is passed through, and what
			    // the DAO does with it is up to the DAO.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IUserDAO>().ReadUtentiUfficioByFilter<TItem>(nominativo, ufficio, fromIndex, toIndex, result, out count, connectionString);
            }
        
        /// <summary>
            /// Checks the existence of the entity: AttendibilitaPF based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsAttendibilitaPF(
			    System.Int64 id)
            {
                // The single-argument form always uses ConnectionString.Default. The two-argument
                // overload must be used to check existence against another database.
                return this.ExistsAttendibilitaPF(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsAttendibilitaPF(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The answer comes straight from the DAO, and this layer adds no caching or
			    // validation of id. Any id value, including zero or a negative number, reaches the
			    // DAO unchanged.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IAtteDAO>().ExistsAttendibilitaPF(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Binary based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsBinary(
			    System.Int64 id)
            {
                // This overload uses the default connection for the existence check.
                return this.ExistsBinary(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsBinary(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The DAO is resolved through DaoAgent on every call, and its boolean result is
			    // returned unchanged.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IBinaDAO>().ExistsBinary(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Causale based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsCausale(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsCausale(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsCausale(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.ICausDAO>().ExistsCausale(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Colture based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsColture(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsColture(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsColture(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IColtDAO>().ExistsColture(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: ComuneCatastale based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsComuneCatastale(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsComuneCatastale(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsComuneCatastale(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IComuDAO>().ExistsComuneCatastale(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Libretto based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsLibretto(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsLibretto(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsLibretto(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.ILibrDAO>().ExistsLibretto(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Province based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsProvince(
			    System.String id)
            {
                // Province is keyed by a string rather than an Int64, unlike most entities here.
                // The value is forwarded as given, with no trimming or null check in this layer.
                return this.ExistsProvince(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsProvince(
			    System.String id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The string key is passed to the DAO untouched, so a null or empty id is handled
			    // there, not here.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IProvDAO>().ExistsProvince(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: PuntoFiduciale based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsPuntoFiduciale(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsPuntoFiduciale(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsPuntoFiduciale(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IPfidDAO>().ExistsPuntoFiduciale(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: QualificaTecnica based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsQualificaTecnica(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsQualificaTecnica(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsQualificaTecnica(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IQualDAO>().ExistsQualificaTecnica(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: RedditoCatastale based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsRedditoCatastale(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsRedditoCatastale(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsRedditoCatastale(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IReddDAO>().ExistsRedditoCatastale(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: StatoLibretto based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsStatoLibretto(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsStatoLibretto(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsStatoLibretto(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IStatDAO>().ExistsStatoLibretto(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: TipoLinea based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsTipoLinea(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsTipoLinea(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsTipoLinea(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.ITpliDAO>().ExistsTipoLinea(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: Ufficio based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsUfficio(
			    System.Int64 id)
            {
                // This overload uses the default connection.
                return this.ExistsUfficio(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsUfficio(
			    System.Int64 id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The result is returned exactly as the DAO reports it.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IUffiDAO>().ExistsUfficio(id, connectionString);
            }
		/// <summary>
            /// Checks the existence of the entity: UtenteUfficio based on its keys.
            /// </summary>
            /// <param name="id">
            ///      The value of the key correspoding to the field Id.
            /// </param>
            /// <returns>
            ///      True if the entity exists, false otherwise.
            /// </returns>
            public bool ExistsUtenteUfficio(
			    System.String id)
            {
                // UtenteUfficio is also keyed by a string, and it goes to the same user DAO that
                // serves the paged user search. The key is forwarded as given.
                return this.ExistsUtenteUfficio(id, Beldetor.PGEO.Transversal.ConnectionString.Default);
            }
            public bool ExistsUtenteUfficio(
			    System.String id,
			    Beldetor.PGEO.Transversal.ConnectionString connectionString)
            {
			    // The string key is passed to the DAO untouched, so a null or empty id is handled
			    // there, not here.
			    return DaoAgent.Get<Beldetor.PGEO.DataAccessInterface.IUserDAO>().ExistsUtenteUfficio(id, connectionString);
            }


		#region Validation methods

		/// <summary>
		/// Validates an item of any of the supported entity types and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings or the type is not supported.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(object item, IList<string> context)
		{
			
									
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			
			#region Check if it is a Beldetor.PGEO.Entities.AttendibilitaPF instance. In positive case cast and call the relative business method.
			// Each candidate type is tried in turn, and the first cast that succeeds decides which
			// typed overload runs. If one of these entity types ever derives from another, the
			// earlier check catches the derived instances too. The order of these blocks therefore
			// matters when new types are added.
			Beldetor.PGEO.Entities.AttendibilitaPF instance = item as Beldetor.PGEO.Entities.AttendibilitaPF;
			if(instance != null)
			{
				// The variable here is statically typed as AttendibilitaPF, so overload resolution
				// picks the typed Validate rather than this object overload. If it were declared
				// as object, the call would recurse into this method without end. The same holds
				// for every dispatch below.
				return this.Validate(instance, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Binary instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Binary instance2 = item as Beldetor.PGEO.Entities.Binary;
			if(instance2 != null)
			{
				return this.Validate(instance2, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Causale instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Causale instance3 = item as Beldetor.PGEO.Entities.Causale;
			if(instance3 != null)
			{
				return this.Validate(instance3, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Colture instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Colture instance4 = item as Beldetor.PGEO.Entities.Colture;
			if(instance4 != null)
			{
				return this.Validate(instance4, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.ComuneCatastale instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.ComuneCatastale instance5 = item as Beldetor.PGEO.Entities.ComuneCatastale;
			if(instance5 != null)
			{
				return this.Validate(instance5, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Libretto instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Libretto instance6 = item as Beldetor.PGEO.Entities.Libretto;
			if(instance6 != null)
			{
				return this.Validate(instance6, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Province instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Province instance7 = item as Beldetor.PGEO.Entities.Province;
			if(instance7 != null)
			{
				return this.Validate(instance7, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.PuntoFiduciale instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.PuntoFiduciale instance8 = item as Beldetor.PGEO.Entities.PuntoFiduciale;
			if(instance8 != null)
			{
				return this.Validate(instance8, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.QualificaTecnica instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.QualificaTecnica instance9 = item as Beldetor.PGEO.Entities.QualificaTecnica;
			if(instance9 != null)
			{
				return this.Validate(instance9, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.RedditoCatastale instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.RedditoCatastale instance10 = item as Beldetor.PGEO.Entities.RedditoCatastale;
			if(instance10 != null)
			{
				return this.Validate(instance10, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.StatoLibretto instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.StatoLibretto instance11 = item as Beldetor.PGEO.Entities.StatoLibretto;
			if(instance11 != null)
			{
				return this.Validate(instance11, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.TipoLinea instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.TipoLinea instance12 = item as Beldetor.PGEO.Entities.TipoLinea;
			if(instance12 != null)
			{
				return this.Validate(instance12, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.Ufficio instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.Ufficio instance13 = item as Beldetor.PGEO.Entities.Ufficio;
			if(instance13 != null)
			{
				return this.Validate(instance13, context);
			}
			#endregion
						
						
									
			#region Check if it is a Beldetor.PGEO.Entities.UtenteUfficio instance. In positive case cast and call the relative business method.
			Beldetor.PGEO.Entities.UtenteUfficio instance14 = item as Beldetor.PGEO.Entities.UtenteUfficio;
			if(instance14 != null)
			{
				return this.Validate(instance14, context);
			}
			#endregion

            // Control reaches this line only when item is null or is none of the listed entity
            // types. In that case ret is still null, so this overload never throws for a null or
            // unsupported item, unlike the typed overloads. Callers cannot tell "unsupported type"
            // apart from "valid" by the result alone.
            return ret;
		}
		#region Beldetor.PGEO.Entities.AttendibilitaPF
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.AttendibilitaPF and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.AttendibilitaPF item, IList<string> context)
		{
    		
			
			#region Exceptions
			// This overload rejects a null item with an exception, while the object overload
			// returns null for the same input. The typed overloads assume a non-null entity before
			// handing it to the rule manager. The same rule applies to every typed Validate below.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Binary
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Binary and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Binary item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws ArgumentNullException, and a non-null item is run through the
			// configured business rules. The outcome is null unless the rule manager reports at
			// least one error or warning.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Causale
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Causale and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Causale item, IList<string> context)
		{
    		
			
			#region Exceptions
			// As with the other typed overloads, a null item throws here rather than returning
			// null. A result with neither errors nor warnings is collapsed to null before
			// returning.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Colture
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Colture and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Colture item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. Any rule result that carries only information, with neither
			// errors nor warnings, is discarded and null is returned.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.ComuneCatastale
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.ComuneCatastale and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.ComuneCatastale item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. A non-null result is returned only when HasErrors or HasWarnings
			// is true, so a returned object always holds at least one of the two.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Libretto
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Libretto and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Libretto item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. Because warnings alone keep the result non-null, callers must
			// inspect HasErrors rather than treat any non-null result as a failure.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Province
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Province and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Province item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. The same normalisation to null applies when the rules report
			// neither errors nor warnings.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.PuntoFiduciale
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.PuntoFiduciale and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.PuntoFiduciale item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. The result is null when the rules find neither errors nor
			// warnings, and the rule manager's object otherwise.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.QualificaTecnica
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.QualificaTecnica and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.QualificaTecnica item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. Only results with errors or warnings are returned; everything
			// else becomes null.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.RedditoCatastale
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.RedditoCatastale and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.RedditoCatastale item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. The null-on-clean convention matches the other typed overloads,
			// so callers can treat all entity types alike.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.StatoLibretto
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.StatoLibretto and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.StatoLibretto item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. The result is returned only if it has errors or warnings.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.TipoLinea
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.TipoLinea and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.TipoLinea item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. A clean rule run returns null instead of an empty validation
			// object.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.Ufficio
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.Ufficio and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.Ufficio item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. A non-null result always carries an error or a warning.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#region Beldetor.PGEO.Entities.UtenteUfficio
		/// <summary>
		/// Validates an item of the type: Beldetor.PGEO.Entities.UtenteUfficio and returns the validation error containing the list of the occurred errors.
		/// </summary>
		/// <param name="item">
		/// Then item to validate.
		/// </param>
		/// <param name="context">
		/// A context of validation rules execution.
		/// </param>
		/// <returns>
		/// The validation error, or null if there are no errors or warnings.
		/// </returns>
		public Beldetor.Base.BusinessLogic.Rules.ValidationError Validate(Beldetor.PGEO.Entities.UtenteUfficio item, IList<string> context)
		{
    		
			
			#region Exceptions
			// A null item throws. This is the last typed overload; any entity type added to the
			// object dispatcher needs a matching overload with the same null and normalisation
			// rules.
			if(item == null)
				throw new ArgumentNullException("item");
			#endregion
			
			
			// Return variable
			Beldetor.Base.BusinessLogic.Rules.ValidationError ret = null;
			// Execute validation methods according to the rules
			ret = this.BusinessRuleManager.ValidateObject(item, context, true);
			
			// Check the return value
			if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasErrors(ret) && !Beldetor.Base.BusinessLogic.Rules.ValidationError.HasWarnings(ret))
			return null;
			else 
			return ret;
		}
		#endregion
		#endregion

	}
}
