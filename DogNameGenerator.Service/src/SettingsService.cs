/*
 * Keeps app preferences in the cross-platform settings store through static properties. Each
 * property reads with a fixed default and writes on every set.
 */
using DogNameGenerator.Model;
using Newtonsoft.Json;
using System;

namespace DogNameGenerator.Service 
{
    public static class SettingsService
    {
        /// <summary>
        /// Resolved on every access, so each getter and setter goes to the current settings
        /// instance.
        /// </summary>
        private static Plugin.Settings.Abstractions.ISettings AppSettings => Plugin.Settings.CrossSettings.Current;

        /// <summary>
        /// Each property uses its own key, so changing a key string orphans the value already saved
        /// under it.
        /// </summary>
        private static readonly string IS_PRIVACY_CONFIRMED = "7521a8e513f8";
        public static bool IsPrivacyConfirmed
        {
            get => AppSettings.GetValueOrDefault(IS_PRIVACY_CONFIRMED, defaultValue: false);
            set => AppSettings.AddOrUpdateValue(IS_PRIVACY_CONFIRMED, value);
        }

        private static readonly string COUNTRY_CODE = "848991a30518";
        public static string CountryCode
        {
            get => AppSettings.GetValueOrDefault(COUNTRY_CODE, defaultValue:"en");
            set => AppSettings.AddOrUpdateValue(COUNTRY_CODE, value);
        }

        private static readonly string SORT_TYPE = "3cebe16368ab";
        public static SortType SelectedSortType
        {
            // Stored as a JSON string, not natively. With nothing saved, the serialized
            // CreatedDateDescending default is deserialized back to that value.
            get => JsonConvert.DeserializeObject<SortType>(AppSettings.GetValueOrDefault(SORT_TYPE, defaultValue: JsonConvert.SerializeObject(SortType.CreatedDateDescending)));
            set => AppSettings.AddOrUpdateValue(SORT_TYPE, JsonConvert.SerializeObject(value));
        }

        private static readonly string LAST_INTERSTITIAL_DISPLAY_DATE = "c209a80594e5";
        public static DateTime LastInterstitialDisplayDate
        {
            // Returns DateTime.MinValue until a date has been saved.
            get => AppSettings.GetValueOrDefault(LAST_INTERSTITIAL_DISPLAY_DATE, defaultValue: DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(LAST_INTERSTITIAL_DISPLAY_DATE, value);
        }

        private static readonly string NPA = "0186c0819048";
        public static string Npa
        {
            // Read as the string "1" until another value is set.
            get => AppSettings.GetValueOrDefault(NPA, defaultValue: "1");
            set => AppSettings.AddOrUpdateValue(NPA, value);
        }

        private static readonly string IS_CONSENT_GRANTED = "59f9e4aea6xx";
        public static bool IsConsentGranted
        {
            // Stays false until set to true.
            get => AppSettings.GetValueOrDefault(IS_CONSENT_GRANTED, defaultValue: false);
            set => AppSettings.AddOrUpdateValue(IS_CONSENT_GRANTED, value);
        }
    }
}
