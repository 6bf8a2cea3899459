/*
 * Exception types for import failures, each with a localized message from ErrorResources: a
 * checksum mismatch, an unknown product name, an unknown product version and an unknown version.
 * Three of them build their text each time Message is read. The product version one fixes its text
 * when it is constructed.
 */
using System;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public class DataIntegrityException : Exception
    {
        public override string Message { get { return ErrorResources.ErrorImporterChecksumFailed; } }
    }

    public class IllegalProductNameException : Exception
    {
        private readonly string _badProductName;
        public IllegalProductNameException(string productName)
        {
            _badProductName = productName;
        }
        /// <summary>
        /// A null name leaves just the resource text followed by a space.
        /// </summary>
        public override string Message{get{ return ErrorResources.ErrorImporterProductUnknown + " " + _badProductName; }}
    }

    public class IllegalProductVersionException : Exception
    {
        /// <summary>
        /// The text is built once and handed to the base constructor, unlike the sibling types that
        /// override Message.
        /// </summary>
        public IllegalProductVersionException (string productNumber) : base(BuildMessage(productNumber))
        {}
        private static string BuildMessage (string productNumber)
        {
            return ErrorResources.ErrorImporterProductVersionUnknown + " " + productNumber;
        }
    }

    public class IllegalVersionException : Exception
    {
        private readonly string _badVersion;
        public IllegalVersionException(string badVersion){
            _badVersion = badVersion;
        }
        public override string Message{get{ return ErrorResources.ErrorImporterVersionUnknown + " " + _badVersion; }}
    }
}
