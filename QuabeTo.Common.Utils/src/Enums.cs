/*
 * Gathers enum types, all nested in one static class, with predicates that group status and type
 * codes and a parser that turns a string into a notification preference. Each predicate is a fixed
 * list of equality tests, so a newly added enum member changes no result unless it joins a list;
 * TxStillActive is the exception, since it tests by exclusion. Several enums have no NotSet
 * member, so their default zero value is a real option.
 */
using System;

namespace QuabeTo.Common.Utils
{
    public static class Enums
    {
        /// <summary>
        /// True for FAILED, VOIDED and REJECTED only; VOIDED counts as failed here, yet
        /// TxStillActive also returns true for it, so a caller can't treat one predicate as the
        /// negation of the other.
        /// </summary>
        public static bool IsTxStatusFailed(TransactionStatusCode txCode)
        {
            return txCode == TransactionStatusCode.FAILED
                || txCode == TransactionStatusCode.VOIDED
                || txCode == TransactionStatusCode.REJECTED;
        }

        /// <summary>
        /// Only PENDING and AUTHORIZED qualify; NotSet and every final status return false.
        /// </summary>
        public static bool TxCanBeSettled(TransactionStatusCode txCode)
        {
            return txCode == TransactionStatusCode.PENDING
                || txCode == TransactionStatusCode.AUTHORIZED;
        }

        /// <summary>
        /// Works by exclusion, so NotSet, PENDING, AUTHORIZED and VOIDED return true, and any
        /// status added to the enum later counts as active unless it is added to this list.
        /// </summary>
        public static bool TxStillActive(TransactionStatusCode txCode)
        {
            return txCode != TransactionStatusCode.SETTLED
                    && txCode != TransactionStatusCode.REFUNDED
                    && txCode != TransactionStatusCode.REJECTED
                    && txCode != TransactionStatusCode.FAILED;
        }

        /// <summary>
        /// Fee entries such as BUY_TOKEN_FEE and TRANSFER_TOKENS_FEE return false, as do all fund
        /// movements; only the five listed token movements count.
        /// </summary>
        public static bool IsTxTokenTransaction(InvestorTransactionTypeCode txTypeCode)
        {
            return txTypeCode == InvestorTransactionTypeCode.BUY_TOKEN
                    || txTypeCode == InvestorTransactionTypeCode.SELL_TOKEN
                    || txTypeCode == InvestorTransactionTypeCode.TRANSFER_TOKENS
                    || txTypeCode == InvestorTransactionTypeCode.RECEIVE_TOKENS
                    || txTypeCode == InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON;
        }

        /// <summary>
        /// ACCEPTED_PENDING, PROCESSED and NotSet return false, so a false result doesn't mean the
        /// payment went through.
        /// </summary>
        public static bool IsCardProcessingFailed(PaymentGatewayProcessingResultCode resCode)
        {
            return resCode == PaymentGatewayProcessingResultCode.FAILED
                    || resCode == PaymentGatewayProcessingResultCode.SYSTEM_NOT_AVAILABLE
                    || resCode == PaymentGatewayProcessingResultCode.INTERNAL_ERROR;
        }

        /// <summary>
        /// Every code but OK, including NotSet and USER_ALREADY_EXIST, counts as unsuccessful.
        /// </summary>
        public static bool IsUserRegistrationSuccessful(UserRegistrationResultCode resCode)
        {
            return resCode == UserRegistrationResultCode.OK;
        }

        /// <summary>
        /// Member names are the exact strings ParseNotificationPreferenceType accepts, so renaming
        /// a member changes what input parses.
        /// </summary>
        public enum NotificationPreferenceType
        {
            NotSet,
            Email,
            SMS
        }

        /// <summary>
        /// IsDefined with a string matches member names case-sensitively, so "Email" parses but
        /// "email", "1", null or empty all throw; the message includes the raw input between angle
        /// brackets.
        /// </summary>
        public static NotificationPreferenceType ParseNotificationPreferenceType(string value)
        {
            if (!string.IsNullOrEmpty(value)
            && Enum.IsDefined(typeof(NotificationPreferenceType), value))
            {
                // Cannot throw here, since IsDefined already confirmed the string is a member
                // name.
                return (NotificationPreferenceType)Enum.Parse(typeof(NotificationPreferenceType), value);
            }

            throw new Exception("Unable to parse value for enum type NotificationPreferenceType with given value: <" + value + ">");
        }

        public enum TransferType
        {
            FUNDS,
            TOKENS
        }

        public enum CustomerType
        {
            NotSet,
            Borrower,
            Investor
        }

        public enum LeadOriginatedByCode
        {
            NotSet,
            /// <summary>
            /// The application was filled out by the customer
            /// </summary>
            ByCustomer,
            /// <summary>
            /// The application was filled out by the agent/advisor on behalf of the customer
            /// </summary>
            ByAgent,
            /// <summary>
            /// The application came from another system
            /// </summary>
            ByOtherSystem
        };

        [Serializable]
        public enum ActivePage
        {
            NotSet, HomePage, DiscoverPage, WalletPage, SettingsPage
        }

        [Serializable]
        public enum EnvironmentTypeCode
        {
            Sandbox, Production
        }

        [Serializable]
        public enum CountryRegionCode
        {
            NotSet, Africa, MiddleEast, Asia, TheCaribbean, Europe, EU, CentralAmerica, NorthAmerica, SouthAmerica, Oceania
        }

        /// <summary>
        /// Explicit numbers pin each role's integer value, so reordering or inserting members
        /// leaves existing values unchanged.
        /// </summary>
        [Serializable]
        public enum Roles
        {
            NONE = 0,
            ADMIN = 1,
            EXTERNAL_INVESTOR = 2,
            EXTERNAL_BORROWER_BUSINESS = 3,
            EXTERNAL_BORROWER_INDIVIDUAL = 4,

            INTERNAL_GLOBAL_MANAGER = 5,
            INTERNAL_COUNTRY_MANAGER = 6,
            INTERNAL_OFFICE_MANAGER = 7,
            INTERNAL_SALES_MANAGER = 8,
            INTERNAL_SALES_AGENT = 9,
        }

        [Serializable]
        public enum TransactionStatusCode
        {
            NotSet = 0,
            PENDING = 1,
            AUTHORIZED = 2,
            VOIDED = 3,
            SETTLED = 4,
            REFUNDED = 5,
            REJECTED = 6,
            FAILED = 7
        }

        /// <summary>
        /// No NotSet member, so the default value 0 is FUNDS.
        /// </summary>
        [Serializable]
        public enum TransactionContexTypeCode
        {
            FUNDS = 0,
            TOKENS = 1,
            DailyLimit = 2,
            Withdrawal = 3
        }

        [Serializable]
        public enum TargetSystem
        {
            NotSet,
            ClientPortal,
            InternalSite,
            App
        }

        [Serializable]
        public enum PaymentGatewayProcessingResultCode
        {
            NotSet = 0,
            ACCEPTED_PENDING = 1,
            PROCESSED = 2,
            FAILED = 3,
            SYSTEM_NOT_AVAILABLE = 4,
            INTERNAL_ERROR = 5

        }

        [Serializable]
        public enum UserRegistrationResultCode
        {
            NotSet = 0, OK = 1, FAILED = 2, INTERNAL_ERROR = 3, USER_ALREADY_EXIST = 4
        }

        /// <summary>
        /// Numbers follow listing order from 0 to 20, but REJECTED = 10 sits between
        /// DOCUMENTSSIGNED and APPROVED, so a numeric greater-than test doesn't separate rejected
        /// applications from progressing ones.
        /// </summary>
        [Serializable]
        public enum ApplicationStatusTypes
        {
            NONE = 0,
            APPLICATIONRECEIVED = 1,
            FEEPAID = 2,
            CLIENTCONTACTED = 3,
            WAITINGFORDOCUMENTS = 4,
            EVALUATING = 5,
            SITEVISIT = 6,
            EMPVERIFICATION = 7,
            COLLATERALVER = 8,
            DOCUMENTSSIGNED = 9,
            REJECTED = 10,
            APPROVED = 11,
            PREPARINGFORLISTING = 12,
            LISTEDFORFUNDING = 13,
            BEINGFUNDED = 14,
            FULLYFUNDED = 15,
            FUNDSRELEASED = 16,
            DELINQUENT = 17,
            INCOLLECTION = 18,
            LOANPAYMENTREC = 19,
            LOANFULLYREPAID = 20
        }

        [Serializable]
        public enum PaymentModeCode
        {
            NONE = 0, DEPOSIT = 1, WITHDRAWAL = 2
        }

        [Serializable]
        public enum PaymentTypeCode
        {
            NONE = 0,
            APPLEPAY = 1,
            GOOGLEPAY = 2,
            SAMSUNGPAY = 3,
            WECHATPAY = 4,
            ALIPAY = 5,
            INTERACONLINE = 6,
            INTERACETRANSFER = 7,
            DIRECTDEBIT = 8,
            DIRECTDEBITPLUS = 9,
            CARD = 10,
            BITCOIN = 11,
            BITCOINSV = 12,
            BITCOINCASH = 13,
            WIRETRANSFER = 14,
            UNIONPAY = 15,
            ETHER = 16,
            PAYPAL = 17,
            USDCBSC = 18,
            USDCETH = 19,
        }

        /// <summary>
        /// Only NotSet is numbered, so the rest follow in order, UNKNOWN = 1 through TUNION = 9,
        /// and inserting a member shifts every later value; UNIONPAY here is 8, while
        /// PaymentTypeCode.UNIONPAY is 15.
        /// </summary>
        [Serializable]
        public enum PaymentCardTypeCode
        {
            NotSet = 0,
            UNKNOWN,
            VISA,
            MASTERCARD,
            AMEX,
            DISCOVER,
            JCB,
            MAESTROCARD,
            UNIONPAY,
            TUNION
        }

        /// <summary>
        /// Single member, so PAYPAL is also the default value 0.
        /// </summary>
        [Serializable]
        public enum PaymentGatewayProviderCode
        {
            PAYPAL
        }

        /// <summary>
        /// Values are implicit, NotSet = 0 then ACC_FUNDS_DEP = 1 up to CLAIM_TOKEN_COUPON = 20, so
        /// inserting a member renumbers all later ones; names shared with TransactionTypeCodes
        /// carry other numbers there, e.g. CLAIM_TOKEN_COUPON is 13, so casting between the two by
        /// integer mismatches.
        /// </summary>
        [Serializable]
        public enum InvestorTransactionTypeCode
        {
            NotSet = 0,
            ACC_FUNDS_DEP,
            ACC_FUNDS_WDRW_DEBIT_CARD,
            ACC_FUNDS_WDRW_WIRE_TRANSFER,
            ACC_FUNDS_WDRW_CRYPTO_WALLET,
            ACC_FUNDS_WDRW_DEBIT_CARD_FEE,
            ACC_FUNDS_WDRW_WIRE_TRANSFER_FEE,
            ACC_FUNDS_WDRW_CRYPTO_WALLET_FEE,
            DIV_PAYMENT_RECEIVED,
            ACC_MAINTENANCE_FEE,
            BUY_TOKEN,
            SELL_TOKEN,
            BUY_TOKEN_FEE,
            SELL_TOKEN_FEE,
            TRANSFER_FUNDS,
            TRANSFER_FUNDS_FEE,
            TRANSFER_TOKENS,
            TRANSFER_TOKENS_FEE,
            RECEIVE_FUNDS,
            RECEIVE_TOKENS,
            CLAIM_TOKEN_COUPON
        }

        [Serializable]
        public enum TransactionTypeCodes
        {
            FINANCED_AMT_REC = 0,
            STANDARD_INTEREST_FEE = 1,
            LATE_DAILY_INTEREST_FEE = 2,
            LATE_FEE = 3,
            FUNDS_HOME_DEL_FEE = 4,
            PAYM_HOME_PICKUP_FEE = 5,
            LOAN_PAYMENT_MADE = 6,
            ACC_FUNDS_DEP = 7,
            ACC_FUNDS_WDRW = 8,
            INV_INTO_APPLICATION = 9,
            DIV_PAYMENT_COMPENSATION = 10,
            PRINCIPLE_REPAYMENT_COMPENSATION = 11,
            ACC_MAINTENANCE_FEE = 12,
            CLAIM_TOKEN_COUPON = 13
        }

        /// <summary>
        /// No NotSet member, so an unassigned value reads as INTERACETRANSFER.
        /// </summary>
        [Serializable]
        public enum WithdrawalTypeCode
        {
            INTERACETRANSFER,
            WIRE_TRANSFER,
            CRYPTO_WALLET,
        }

        [Serializable]
        public enum AppOSTypeCode
        {
            NotSet, ANDROID, APPLE
        }

        /// <summary>
        /// Default value 0 is TWENTY_FOUR_HOURS.
        /// </summary>
        [Serializable]
        public enum TransactionLimitIntervalTypeCode
        {
            TWENTY_FOUR_HOURS, SEVEN_DAYS, THIRTY_DAYS
        }

        [Serializable]
        public enum InvestmentObjective
        {
            NotSet, INCOME, EQUITY, ALL
        }

        [Serializable]
        public enum RiskLevel
        {
            NotSet, LOW, MED, HIGH, ALL
        }

        /// <summary>
        /// Values are not consecutive: casting to int gives 15, 19 or 20, and NotSet gives 0, so a
        /// member can't serve as an index.
        /// </summary>
        [Serializable]
        public enum FontSize
        {
            NotSet = 0
            ,
            Phone = 15
            ,
            Tablet = 19
            ,
            SettingsPage = 20
        }

        [Serializable]
        public enum DeviceType
        {
            NotSet = 0
            ,
            Android = 1
            ,
            iOS = 2
            ,
            macOS = 3
            ,
            MacCatalyst = 4
            ,
            tvOS = 5
            ,
            Tizen = 6
            ,
            WinUI = 7
            ,
            watchOS = 8
            ,
            Unknown = 9
            ,
            Web = 10
        }

        /// <summary>
        /// Lowercase names make ToString() return "financing" or "investor" exactly.
        /// </summary>
        [Serializable]
        public enum BlobStorageContainerType
        {
            financing,
            investor
        }

        [Serializable]
        public enum EventType
        {
            INFO, WARNING, DEBUG, ERROR
        }

        [Serializable]
        public enum EventSource
        {
            APP, SERVER
        }

        /// <summary>
        /// Implicit values run from OK = 1 to INVALID_CODE = 8 after NotSet = 0.
        /// </summary>
        [Serializable]
        public enum ResetPasswordRequestResultCode
        {
            NotSet = 0,
            OK,
            FAILED,
            ACCOUNT_CURRENTLY_LOCKED,
            ACCOUNT_NOT_CONFIRMED,
            INTERNAL_ERROR,
            USER_DOESNT_EXIST,
            CODE_EXPIRED,
            INVALID_CODE
        }
    }
}
