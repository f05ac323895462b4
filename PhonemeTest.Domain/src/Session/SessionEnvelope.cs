/*
 * Represents one stored session record: its id, creation date, patient, fitting and audiogram
 * groups, and the session itself. The session is fetched from an ISessionRepository by id on first
 * access if it is not already set. Setters other than Patient go through
 * PropertyChanged.ChangeAndNotify. Save and FinalSave hand the record and its patient id to the
 * repository and then notify listeners. Only CreationDate and Session are written here, both by
 * the model node methods (as ids 0 and 1) and by the XML methods (in that order).
 */
#region

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using System.Collections.Generic;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Audiogram;

#endregion

namespace Norlebex.PhonemeTest.Domain.Session
{

  [ModelNode]
  public class SessionEnvelope :
    EntityBase,

    ISessionEnvelope,
    INotifyPropertyChanged,
    IModelNode
  {

    private readonly ISessionRepository _sessionRepository;

    private int _id;
    private IPatient _patient;
    private IFittingGroup _fittingGroup;
    private IAudiogramGroup _audiogramGroup;

    #region ModelNode

    /// <summary>
    /// Ids 0 and 1 must stay in step with GetProperties, SetProperty and CreateChild, which switch
    /// on them.
    /// </summary>
    [ModelNodeProperty(Id = 0) ]
    private DateTime _creationDate;

    [ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
    private const string __creationDatePropertyName = "CreationDate";

    [ModelNodeProperty(Id = 1) ]
    private ISession _session;

    [ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
    private const string __sessionPropertyName = "Session";

    #endregion



    /// <summary>
    /// An instance built by the parameterless constructor has no repository. It must have Session
    /// assigned before Session is read, and it cannot be saved.
    /// </summary>
    public SessionEnvelope(
      [ NotNull ] ISessionRepository sessionRepository )
    {
      Guard.ArgumentNotNull( sessionRepository, "sessionRepository" );
      _sessionRepository = sessionRepository;
    }

    public SessionEnvelope()
    {
    }



    #region New SessionEnvelope

    public int Id
    {
      get { return _id; }
      set
      {
        PropertyChanged.ChangeAndNotify( ref _id, value, this, "Id" );
      }
    }

    public DateTime CreationDate
    {
      get { return _creationDate; }
      set
      {
        PropertyChanged.ChangeAndNotify( ref _creationDate, value, this, __creationDatePropertyName );
      }
    }

    public ISession Session
    {
      get
      {
        // Lazy load: a null session is looked up by Id and the result cached. If the lookup yields
        // null, it is repeated on the next access.
        if ( _session == null )
        {
          _session = _sessionRepository.Find( Id );
        }

        return _session;
      }

      set
      {
        // Assigning null makes the next read of Session query the repository again.
        PropertyChanged.ChangeAndNotify( ref _session, value, this, __sessionPropertyName );
      }
    }

    public IPatient Patient
    {
      get { return _patient; }
      // Set only within the assembly and without notification. Save and FinalSave read Patient.Id,
      // so Patient must be set before saving.
      internal set { _patient = value; }
    }

    /// <summary>
    /// Indicates the items o be used in session, can be interchanged.
    /// E.g. an instance of the FittingGroup class
    /// </summary>
    public IFittingGroup FittingGroup
    {
      get { return _fittingGroup; }
      set
      {
        PropertyChanged.ChangeAndNotify( ref _fittingGroup, value, this, "FittingGroup" );
      }
    }

    public IAudiogramGroup AudiogramGroup
    {
      get { return _audiogramGroup; }
      set
      {
        PropertyChanged.ChangeAndNotify( ref _audiogramGroup, value, this, "AudiogramGroup" );
      }
    }

    public void Save()
    {
      // An Id of 0 or below is rejected, so only records that already have a positive id can be
      // saved.
      if ( Id <= 0 )
      {
        throw new InvalidOperationException(
          "Save is only supported to mutate already existing session envelopes." );
      }

      _sessionRepository.Save( this, this.Patient.Id );
      // A null property name is passed, which by INotifyPropertyChanged convention tells listeners
      // that any property may have changed.
      PropertyChanged.Notify( this, null );
    }

    public void FinalSave()
    {
      if ( Id <= 0 )
      {
        throw new InvalidOperationException(
          "Save is only supported to mutate already existing session envelopes." );
      }

      _sessionRepository.FinalSave( this, this.Patient.Id );
      PropertyChanged.Notify( this, null );
    }

    #endregion


    #region Serialization

    /// <summary>
    /// This method is called to create new instances (during deserialization), always returning
    /// null is also a valid implementation
    /// </summary>
    /// <param name="key">
    /// The key of the child.
    /// <paramref name="key"/> may be null if the model to deserializeFromFile does not contain a key. In this case a new key must be created for the child.
    /// </param>
    /// <returns>A new instance of the <see cref="Session"/> class.</returns>
    private Session CreateSession (IKey key)
    {
      // The key is ignored, and every call returns a new, empty Session.
      return new Session ();
    }

    #endregion

    #region PropertyChanged

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;


    #endregion






#region ModelNode

/// <inheritdoc />
[ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
public virtual IKey Key
{
	get
	{
		// Every instance reports the same empty key.
		return Norlebex.ModelFramework.Services.Key.Empty;
	}
}

/// <inheritdoc />
[ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
public virtual IEnumerable<INamedProperty> GetProperties (ICustomSelector customSelector)
{
	yield return new NamedProperty (__creationDatePropertyName, 0, PropertyType.DateTime, _creationDate);
	// Yields the field rather than the Session property, so enumerating properties never triggers
	// a repository lookup and may yield null.
	yield return new NamedProperty (__sessionPropertyName, 1, PropertyType.Node, _session);
}

/// <inheritdoc />
[ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
public virtual void SetProperty (INamedProperty namedProperty)
{
	// Matching is by id only; the name appears just in the error message.
	if ( !namedProperty.Id.HasValue )
	{
		throw new ArgumentException ("Property id is missing.", "namedProperty");
	}

	switch ( namedProperty.Id.Value )
	{
		case 0:
			_creationDate = namedProperty.GetValue<DateTime> ();
			break;

		case 1:
			_session = namedProperty.GetNode<ISession> ();
			break;

	default:
		throw new ArgumentException (
			Format.Invariant ("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name)
		);
	}
}

/// <inheritdoc />
[ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
public virtual IModelNode CreateChild (string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
{
	// Only property 1, Session, can create a child.
	keyCompatibility = KeyCompatibility.Full;

	if ( !propertyId.HasValue )
	{
		throw new ArgumentException ("Property id is missing.", "propertyId");
	}

	switch ( propertyId.Value )
	{
		case 1:
			return CreateSession (key);

		default:
			throw new ArgumentException (
				Format.Invariant ("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName)
			);
	}
}

/// <inheritdoc />
[ GeneratedCode( "PhonemeTestModelNodeCodeGenerator", "1.0" ) ]
public virtual IList<SelectedPropertyInfo> GetPropertyInfos (ICustomSelector customSelector)
{
	return null;
}
#endregion
		#region Serialization

		#region IXmlSerializable Members

		/// <summary>
        /// Read Xml representation to object
		/// </summary>
		/// <param name="r">The xml reader.</param>
		public override void ReadXml( XmlReader r )
		{
		  // Must read in the same order as WriteXml writes: CreationDate, then Session. The
		  // factory returns a new Session whatever type is passed.
		  r.ReadPrimitiveValueProperty( __creationDatePropertyName, ref _creationDate );
		  r.ReadObjectProperty (__sessionPropertyName, ref _session, (type) => new Session ());
		}

		/// <summary>
		/// Writes the Xml representation of object
		/// </summary>
		/// <param name="w">The xml writer.</param>
		public override void WriteXml( XmlWriter w )
		{
		  w.WritePrimitiveValueProperty( __creationDatePropertyName, _creationDate );
		  // Writes the field directly, so a session that was never loaded is not fetched from the
		  // repository for writing.
		  w.WriteObjectProperty (__sessionPropertyName, _session);
		}

		#endregion

		#endregion

	}

}
