/*
 * Reads the app's texts from the embedded AppResources resource file, one static string property
 * per key. Each property asks the shared ResourceManager for the key with the property's own name,
 * in the culture held in Culture. LocalizationResourceManager.SetLanguage sets that culture, and
 * every later read picks it up because nothing is cached per property. These properties are not
 * change-notifying, so a binding to one of them shows the text of the language that was current
 * when it was read.
 */
using System.Globalization;
using System.Resources;

namespace QuabeTo.Apps.Investor.Resources.Localization;

/// <summary>
/// Strongly typed access to the texts in AppResources.resx. Only the keys that code names as
/// AppResources.X, in nameof, or as ErrorMessageResourceName in DataAnnotations (which looks
/// them up as static properties) have a property; all other keys are read through
/// Helpers.LocalizationResourceManager.
/// </summary>
public class AppResources
{
    /// <summary>
    /// Null until the first read of ResourceManager; after that it holds the one instance that
    /// every property and LocalizationResourceManager use.
    /// </summary>
    private static ResourceManager resourceManager;

    /// <summary>
    /// Created on first use through ??=. The base name must equal the embedded resource's full name
    /// (namespace plus file name without .resx), or GetString throws
    /// MissingManifestResourceException. For a culture such as "zh-Hant", GetString looks in the
    /// zh-Hant resources, then in its parent "zh", and then in the neutral resources.
    /// </summary>
    public static ResourceManager ResourceManager =>
        resourceManager ??= new ResourceManager("QuabeTo.Apps.Investor.Resources.Localization.AppResources", typeof(AppResources).Assembly);

    /// <summary>
    /// The culture the texts are looked up in; null means CultureInfo.CurrentUICulture.
    /// </summary>
    public static CultureInfo Culture { get; set; }

    /// <summary>
    /// Each property passes nameof of itself as the key, so renaming a property also changes the
    /// key it reads. A key that is missing in both the culture and the neutral resources gives null
    /// here, whereas the LocalizationResourceManager indexer gives back the key itself.
    /// </summary>
    public static string General_00132 => ResourceManager.GetString(nameof(General_00132), Culture);
    public static string General_00148 => ResourceManager.GetString(nameof(General_00148), Culture);
    /// <summary>
    /// Same pattern: the text is fetched again on every read, so after SetLanguage the next read is
    /// already in the new language.
    /// </summary>
    public static string LoginPage_00200 => ResourceManager.GetString(nameof(LoginPage_00200), Culture);
    /// <summary>
    /// The RegisterPagesPropertyLabels_ keys follow the same rule; the numeric suffix is part of
    /// the key and must match the resx entry exactly.
    /// </summary>
    public static string RegisterPagesPropertyLabels_00501 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00501), Culture);
    public static string RegisterPagesPropertyLabels_00504 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00504), Culture);
    public static string RegisterPagesPropertyLabels_00505 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00505), Culture);
    public static string RegisterPagesPropertyLabels_00508 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00508), Culture);
    public static string RegisterPagesPropertyLabels_00518 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00518), Culture);
    public static string RegisterPagesPropertyLabels_00520 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00520), Culture);
    public static string RegisterPagesPropertyLabels_00523 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00523), Culture);
    public static string RegisterPagesPropertyLabels_00524 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00524), Culture);
    public static string RegisterPagesPropertyLabels_00527 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00527), Culture);
    public static string RegisterPagesPropertyLabels_00528 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00528), Culture);
    public static string RegisterPagesPropertyLabels_00530 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00530), Culture);
    public static string RegisterPagesPropertyLabels_00532 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00532), Culture);
    /// <summary>
    /// Adding a key to the resx file does not add a property; a property is needed only where code
    /// names the key statically, and every other key can be read through the indexer.
    /// </summary>
    public static string RegisterPagesPropertyLabels_00534 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00534), Culture);
    public static string RegisterPagesPropertyLabels_00536 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00536), Culture);
    public static string RegisterPagesPropertyLabels_00540 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00540), Culture);
    public static string RegisterPagesPropertyLabels_00541 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00541), Culture);
    public static string RegisterPagesPropertyLabels_00543 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00543), Culture);
    public static string RegisterPagesPropertyLabels_00544 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00544), Culture);
    public static string RegisterPagesPropertyLabels_00546 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00546), Culture);
    public static string RegisterPagesPropertyLabels_00547 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00547), Culture);
    public static string RegisterPagesPropertyLabels_00549 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00549), Culture);
    public static string RegisterPagesPropertyLabels_00550 => ResourceManager.GetString(nameof(RegisterPagesPropertyLabels_00550), Culture);
    public static string RegisterPagesSelectPINPage_01306 => ResourceManager.GetString(nameof(RegisterPagesSelectPINPage_01306), Culture);
    /// <summary>
    /// For the validation-error keys named in ErrorMessageResourceName, DataAnnotations finds the
    /// text by reflection on AppResources. Each property must therefore stay public, static and of
    /// type string, with a name equal to the one given in the attribute; if any of these fails,
    /// validation throws InvalidOperationException when the message is built.
    /// </summary>
    public static string RegisterPagesValidationErrors_00600 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00600), Culture);
    public static string RegisterPagesValidationErrors_00603 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00603), Culture);
    public static string RegisterPagesValidationErrors_00604 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00604), Culture);
    public static string RegisterPagesValidationErrors_00605 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00605), Culture);
    public static string RegisterPagesValidationErrors_00606 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00606), Culture);
    /// <summary>
    /// A rename here compiles without error even if an attribute still names the old string,
    /// because ErrorMessageResourceName is a plain string; the mismatch only appears when that
    /// validation message is needed.
    /// </summary>
    public static string RegisterPagesValidationErrors_00607 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00607), Culture);
    public static string RegisterPagesValidationErrors_00608 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00608), Culture);
    public static string RegisterPagesValidationErrors_00609 => ResourceManager.GetString(nameof(RegisterPagesValidationErrors_00609), Culture);
    /// <summary>
    /// Culture is read on each call, so if Culture is null the text follows
    /// CultureInfo.CurrentUICulture at the moment of the read.
    /// </summary>
    public static string SetupPage_01729 => ResourceManager.GetString(nameof(SetupPage_01729), Culture);
    /// <summary>
    /// The WalletPage_ keys, like the others, are read with the same Culture as the indexer, so a
    /// page that mixes both ways of reading shows one language.
    /// </summary>
    public static string WalletPage_01519 => ResourceManager.GetString(nameof(WalletPage_01519), Culture);
    public static string WalletPage_01520 => ResourceManager.GetString(nameof(WalletPage_01520), Culture);
    public static string WalletPage_01523 => ResourceManager.GetString(nameof(WalletPage_01523), Culture);
    public static string WalletPage_01524 => ResourceManager.GetString(nameof(WalletPage_01524), Culture);
    public static string WalletPage_01530 => ResourceManager.GetString(nameof(WalletPage_01530), Culture);
    public static string WalletPage_01531 => ResourceManager.GetString(nameof(WalletPage_01531), Culture);
    public static string WalletPage_01532 => ResourceManager.GetString(nameof(WalletPage_01532), Culture);
    public static string WalletPage_01535 => ResourceManager.GetString(nameof(WalletPage_01535), Culture);
    public static string WalletPage_01536 => ResourceManager.GetString(nameof(WalletPage_01536), Culture);
    public static string WalletPage_01544 => ResourceManager.GetString(nameof(WalletPage_01544), Culture);
    public static string WalletPage_01545 => ResourceManager.GetString(nameof(WalletPage_01545), Culture);
    public static string WalletPage_01546 => ResourceManager.GetString(nameof(WalletPage_01546), Culture);
    public static string WalletPage_01550 => ResourceManager.GetString(nameof(WalletPage_01550), Culture);
    /// <summary>
    /// The WithdrawalPage_ keys follow the same rules: the name is the key, and a missing entry
    /// gives null.
    /// </summary>
    public static string WithdrawalPage_05021 => ResourceManager.GetString(nameof(WithdrawalPage_05021), Culture);
    public static string WithdrawalPage_05022 => ResourceManager.GetString(nameof(WithdrawalPage_05022), Culture);
    public static string WithdrawalPage_05025 => ResourceManager.GetString(nameof(WithdrawalPage_05025), Culture);
    public static string WithdrawalPage_05026 => ResourceManager.GetString(nameof(WithdrawalPage_05026), Culture);
    public static string WithdrawalPage_05029 => ResourceManager.GetString(nameof(WithdrawalPage_05029), Culture);
    public static string WithdrawalPage_05030 => ResourceManager.GetString(nameof(WithdrawalPage_05030), Culture);
    public static string WithdrawalPage_05033 => ResourceManager.GetString(nameof(WithdrawalPage_05033), Culture);
    public static string WithdrawalPage_05034 => ResourceManager.GetString(nameof(WithdrawalPage_05034), Culture);
    public static string WithdrawalPage_05037 => ResourceManager.GetString(nameof(WithdrawalPage_05037), Culture);
    public static string WithdrawalPage_05038 => ResourceManager.GetString(nameof(WithdrawalPage_05038), Culture);
    public static string WithdrawalPage_05041 => ResourceManager.GetString(nameof(WithdrawalPage_05041), Culture);
    public static string WithdrawalPage_05042 => ResourceManager.GetString(nameof(WithdrawalPage_05042), Culture);
    public static string WithdrawalPage_05055 => ResourceManager.GetString(nameof(WithdrawalPage_05055), Culture);
    public static string WithdrawalPage_05056 => ResourceManager.GetString(nameof(WithdrawalPage_05056), Culture);
    public static string WithdrawalPage_05057 => ResourceManager.GetString(nameof(WithdrawalPage_05057), Culture);
    /// <summary>
    /// Last key with a property; the list holds only the keys that code names statically, and other
    /// resx keys do not appear in this class.
    /// </summary>
    public static string WithdrawalPage_05058 => ResourceManager.GetString(nameof(WithdrawalPage_05058), Culture);
}
