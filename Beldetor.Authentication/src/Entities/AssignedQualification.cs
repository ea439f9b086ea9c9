/*
 * Describes one qualification granted to an identity: its Uid, names, comments, a SeinUid, an
 * e-mail, the Organisation it belongs to and a From/To span. Instances arrive in
 * BeldetorPrincipal.QualificationsResolved, and BeldetorPrincipal.IsInRole matches role strings
 * against Uid, so Uid is the value that role checks rely on.
 */
using System;
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "AssignedQualification")]
    public class AssignedQualification
    {
        /// <summary>
        /// Holds the Organisation reference that was passed in, not a copy, so later changes to
        /// that object show through the Organisation property.
        /// </summary>
        Organisation organisation;
        private string _CommentDe;
        private string _CommentIt;
        private string _Uid;
        private string _NameDe;
        private string _NameIt;
        private string _SeinUid;
        private string _EMail;
        private DateTime _From;
        /// <summary>
        /// To is nullable, so a qualification can carry no end value. From is a plain DateTime and
        /// reads as DateTime.MinValue when it is never set.
        /// </summary>
        private DateTime? _To;

        public AssignedQualification() { }

        public AssignedQualification(string Uid,
            string NameDe,
            string NameIt,
            string CommentDe,
            string CommentIt,
            string SeinUid,
            string EMail,
            DateTime From,
            DateTime? To,
            Organisation organisation)
        {
            _Uid = Uid;
            _EMail = EMail;
            _From = From;
            _SeinUid = SeinUid;
            _To = To;
            _CommentDe = CommentDe;
            _CommentIt = CommentIt;
            _NameDe = NameDe;
            _NameIt = NameIt;
            this.organisation = organisation;
        }

        public Organisation Organisation
        {
            get { return organisation; }
            set { organisation = value; }
        }

        public string CommentDe
        {
            get { return _CommentDe; }
            set { _CommentDe = value; }
        }

        public string CommentIt
        {
            get { return _CommentIt; }
            set { _CommentIt = value; }
        }

        public string Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }

        public string NameDe
        {
            get { return _NameDe; }
            set { _NameDe = value; }
        }

        public string NameIt
        {
            get { return _NameIt; }
            set { _NameIt = value; }
        }

        public string SeinUid
        {
            get { return _SeinUid; }
            set { _SeinUid = value; }
        }

        /// <summary>
        /// The property is spelled Email, while its field and constructor parameter use EMail.
        /// XmlSerializer uses the property name, so the XML element is Email.
        /// </summary>
        public string Email
        {
            get { return _EMail; }
            set { _EMail = value; }
        }

        public DateTime From
        {
            get { return _From; }
            set { _From = value; }
        }

        public DateTime? To
        {
            get { return _To; }
            set { _To = value; }
        }
    }
}
