using System;
using System.Collections.Generic;

using Quest.Toad.Doe;
using Quest.Toad.Db;

namespace Quest.Toad.ServerSideObject
{
    /// <summary>
    /// Scripts are made in this order: check CanHandle, read ExistingVersion, get the customization
    /// object, then call GetScript.
    /// </summary>
    public interface IServerSideObject
    {
        /// <summary>
        /// The version of this object.
        /// </summary>
        DatabaseVersion Version { get; }

        /// <summary>
        /// The children of this object.
        /// </summary>
        List<IServerSideObject> ChildObjects { get;}

        /// <summary>
        /// The object superseeded by this object.
        /// </summary>
        IServerSideObject Superseeds { get; }

        /// <summary>
        /// The list of objects this object depends upont.
        /// </summary>
        List<IServerSideObject> Dependencies(IConnection connection);

        /// <summary>
        /// Checks to see if the scripter can create the script for this object.
        /// </summary>
        /// <param name="connection">The connection to check against.</param>
        /// <returns>True, the scripter can make this code against a connection; otherwise, false.</returns>
        bool CanHandle(IConnection connection);

        /// <summary>
        /// Gets the object's existing version out of the database.
        /// </summary>
        /// <param name="connection">The connection to check against.</param>
        /// <returns>The version of the object in the database.</returns>
        /// <remarks>If the object is not in the database this will return null.</remarks>
        DatabaseVersion ExistingVersion(IConnection connection);

        /// <summary>
        /// Gets the user selected option for this object.
        /// </summary>
        /// <param name="connection">The connection to check against.</param>
        /// <returns>The customization object used to create the script.</returns>
        object GetCustomizationObject(IConnection connection); 
        /// <summary>
        /// Creates the ScriptInfo object to run against the database.
        /// </summary>
        /// <param name="customizationObject">The object containing the user's customization choices.</param>
        /// <param name="existingVersion">The object's version in the connection.</param>
        /// <returns>The script object.</returns>
        ScriptInfo GetScript(object customizationObject, DatabaseVersion existingVersion, IConnection connection);
    }
}
