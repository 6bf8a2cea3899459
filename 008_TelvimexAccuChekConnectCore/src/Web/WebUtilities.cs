/*
 * Static helpers for web upload: they map request results to success, retry or failure, map
 * picture tags to server selectors, check for the PNG extension, and map a logbook insulin type to
 * a predefined medication.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Web.Api;
using static Telvimex.AccuChekConnect.Core.Web.LogbookEntry.BG;
using static Telvimex.AccuChekConnect.Core.Web.LogbookEntry.BloodPressureWebItem;
using static Telvimex.AccuChekConnect.Core.Web.LogbookEntry.InsulinWebItem;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class WebUtilities
    {
        public const string WebPrefix = "2.16.840.1.113995.4.100.4.2.";

        public enum WebResponse { Success, TryAgain, Failure };

        /// <summary>
        /// Canceled, credential, pending-account, unavailable, web, unknown and retry ids all mean
        /// try again. Only Success succeeds, and any other id, e.g. InvalidCdf, is a failure.
        /// </summary>
        public static WebResponse GetWebReponse(RequestResultBase requestResult)
        {
            switch (requestResult.Id)
            {
                case ResponseId.Success:
                    return WebResponse.Success;
                case ResponseId.Canceled:
                case ResponseId.InvalidUserCredentials:
                case ResponseId.AccountPending:
                case ResponseId.ServiceUnavailable:
                case ResponseId.WebError:
                case ResponseId.UnknownError:
                case ResponseId.Retry:
                    return WebResponse.TryAgain;
                default:
                    return WebResponse.Failure;
            }
        }


        public static ESelector ConvertTagToSelector(Picture.PictureType tag)
        {
            // The dictionary is rebuilt on each call; a tag without an entry falls back to
            // ESelector.Bg.
            Dictionary<Picture.PictureType, ESelector> selectors = new Dictionary<Picture.PictureType, ESelector>()
                { { Picture.PictureType.Bg, ESelector.Bg },
                  { Picture.PictureType.Meal, ESelector.MealSize },
                  { Picture.PictureType.Insulin, ESelector.Insulin },
                  { Picture.PictureType.Medications, ESelector.Medication },
                  { Picture.PictureType.Exercise, ESelector.Exercise },
                  { Picture.PictureType.Weight, ESelector.Weight },
                  { Picture.PictureType.BloodPressure, ESelector.Bp },
                  { Picture.PictureType.Notes, ESelector.Notes } };

            if (!selectors.ContainsKey(tag))
            {
                return ESelector.Bg;
            }

            return selectors[tag];
        }

        public static bool IsPNG(string extension)
        {
            // Compares the bare extension case-insensitively, so "png" matches while ".png" and
            // null do not.
            return extension != null && extension.Equals("PNG", StringComparison.CurrentCultureIgnoreCase);
        }

        public static LogbookEntry.InsulinWebItem.EPredifinedMedication ConvertInsulinType(DomainModel.LogBookEntry entry)
        {
            // An insulin type of none yields null rather than a medication; otherwise the insulin
            // type id picks the predefined entry.
            if (entry.Insulin.Type.IsNone)
            {
                return null;
            }

            return LogbookEntry.InsulinWebItem.EPredifinedMedication.ForInsulinId(entry.Insulin.Type.Id);
        }
    }
}
