using System;
using System.Xml;

using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// The event arguments for information about changings in the data base itself.
    /// </summary>
    public sealed class DBObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Changed connection.
        /// </summary>
        public readonly IConnection Connection;
        /// <summary>
        /// The changed object tree.
        /// </summary>
        public readonly ITrl Trl;
        /// <summary>
        /// The activity that is described by this instance.
        /// </summary>
        public readonly ObjectActivity Activity;
        /// <summary>
        /// The create script of database object.
        /// </summary>
        public readonly String CreateScript;
        /// <summary>
        ///  The alter script of database object.
        /// </summary>
        public readonly String AlterScript;
        /// <summary>
        /// The image information of the object.
        /// </summary>
        public readonly Byte[] Image;
        /// <summary>
        /// The xml node with the specific data of the object.
        /// </summary>
        public readonly XmlElement ObjectData;

        /// <summary>
        /// Initializes a new instance of the <see cref="DBObjectEventArgs"/> class.
        /// </summary>
        /// <param name="trl">The TRL.</param>
        /// <param name="activity">The activity.</param>
        /// <param name="data">The data.</param>
        public DBObjectEventArgs(ITrl trl, ObjectActivity activity, XmlElement data)
        {
            // trl must not be null. Connection is read from it first, so a null throws
            // NullReferenceException.
            this.Connection = trl.Connection;
            this.Trl = trl;
            this.Activity = activity;
            // This overload leaves CreateScript, AlterScript and Image null, so consumers can't
            // assume any of them is set.
            this.ObjectData = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DBObjectEventArgs"/> class.
        /// </summary>
        /// <param name="trl">The TRL.</param>
        /// <param name="activity">The activity.</param>
        /// <param name="createScript">The create script.</param>
        /// <param name="alterScript">The alter script.</param>
        /// <param name="objectData">The object data.</param>
        public DBObjectEventArgs(ITrl trl, ObjectActivity activity, String createScript, String alterScript,
                                 XmlElement objectData)
        {
            // Connection is read once here and is not updated if trl's connection changes later.
            this.Connection = trl.Connection;
            this.Trl = trl;
            this.Activity = activity;
            this.CreateScript = createScript;
            this.AlterScript = alterScript;
            this.ObjectData = objectData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DBObjectEventArgs"/> class.
        /// </summary>
        /// <param name="trl">The TRL.</param>
        /// <param name="activity">The activity.</param>
        /// <param name="image">The image.</param>
        /// <param name="objectData">The object data.</param>
        public DBObjectEventArgs(ITrl trl, ObjectActivity activity, Byte[] image, XmlElement objectData)
        {
            this.Connection = trl.Connection;
            this.Trl = trl;
            this.Activity = activity;
            // The array is kept by reference. The field being readonly only stops reassignment,
            // not changes to the bytes by the caller.
            this.Image = image;
            this.ObjectData = objectData;
        }
    }
}
