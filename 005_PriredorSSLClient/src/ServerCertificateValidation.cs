/*
 * Grades a TLS server certificate against an expected server address, common name and root name.
 * The result is a single ValidationStateEnum value, plus the names found and an error text.
 * ValidateServerCertificate checks the subject alternative names and the common name, then the
 * chain root and each chain status entry. Each finding goes through UpdateValidationState, so
 * later findings replace earlier ones unless Revoked or Denied is already set. Any exception
 * during the checks yields Denied, with the exception message as the error.
 */
using System;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Priredor.SSL.Client
{
    public static class ServerCertificateValidation
    {
        /// <summary>
        /// The values are powers of two, but the code here stores one value at a time and never
        /// combines them.
        /// </summary>
        public enum ValidationStateEnum
        {
            Unknown = 0,
            Allowed = 1,
            Denied = 2,
            UnsecureRevoked = 4,
            UnsecureExpired = 8,
            UnsecureNameMismatch = 16,
            UnsecureChainError = 32
        }

        /// <summary>
        /// Returns the new state unless the current one is UnsecureRevoked or Denied, which stick.
        /// Example: Allowed, then UnsecureNameMismatch, UnsecureRevoked and UnsecureExpired, ends
        /// as UnsecureRevoked. NameMismatch followed by ChainError ends as ChainError.
        /// </summary>
        private static ValidationStateEnum UpdateValidationState(ValidationStateEnum currentValidationState, ValidationStateEnum newValidationState)
        {
            // Do not update IF current validation state is UnsecureRevoked or Denied
            if (currentValidationState != ValidationStateEnum.UnsecureRevoked && currentValidationState != ValidationStateEnum.Denied)
                return newValidationState;
            else
                return currentValidationState;
        }

        private static bool IsAlternativeNamesValid(X509Certificate2 cert,string serverIPAddress, out string lastError)
        {
            string sans="";
            lastError = "";
            const String Oid = "2.5.29.17"; // SANs OID
            var data = cert.Extensions.Cast<X509Extension>()
               .Where(n => n.Oid.Value == Oid)
               .Select(n => new AsnEncodedData(n.Oid, n.RawData))
               .Select(n => n.Format(true));

            // Convert to string
            string stringData = data.FirstOrDefault();

            // string to list
            char[] separators = { '=', ':' };
            int notFound = -1;

            // Entries are split on commas and on every line-break form, and empty pieces are
            // dropped.
            var sanStrings = stringData.Split(new string[] { ",", "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var sanString in sanStrings)
            {
                int separatorPos = sanString.IndexOfAny(separators);
                if (separatorPos == notFound)
                {
                    // No separator found
                    continue;
                }
                // An entry with nothing after its separator is skipped and does not appear in the
                // error text.
                string san = sanString.Substring(separatorPos + 1);
                if (String.IsNullOrEmpty(san))
                {
                    continue;
                }
                // sans collects each entry checked so far, in full, only to build the error
                // message.
                if (sans == "")
                    sans = sanString;
                else
                    sans = sans + ", " + sanString;
                // On a match the method returns at once and lastError stays empty.
                if (String.Compare(san, serverIPAddress, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            lastError = serverIPAddress + " is not part of Sans: "+sans;

            return false;
        }

        /// <summary>
        /// Starts from Allowed and moves away from it only on a finding. A null certificate is
        /// Denied with no further checks, and all out strings stay empty.
        /// </summary>
        public static ValidationStateEnum ValidateServerCertificate(object sender, X509Certificate2 cert, string serverIPAddress,
            X509Chain chain, SslPolicyErrors sslPolicyErrors,
            string expectedCommonName, string expectedRootName, 
            out string commonName, out string rootName, out string lastError)
        {
            ValidationStateEnum validationState = ValidationStateEnum.Allowed;
            commonName = "";
            rootName = "";
            lastError = "";

            if (cert == null)
            {
                validationState = ValidationStateEnum.Denied;
            }
            else
            {
                try
                {
                    // A SAN miss and a common name that differs from expectedCommonName (exact,
                    // case-sensitive comparison) both give UnsecureNameMismatch. When the SANs
                    // miss, the common name is not compared.
                    if (!IsAlternativeNamesValid(cert, serverIPAddress, out lastError) ||
                        cert.GetNameInfo(X509NameType.SimpleName, false) != expectedCommonName)
                    {
                        validationState = UpdateValidationState(validationState,ValidationStateEnum.UnsecureNameMismatch);
                    }
                    
                    // With an empty chain, rootName stays empty and no chain status is inspected.
                    if (chain.ChainElements.Count != 0)
                    {
                        // The last chain element is the one taken as the root.
                        X509Certificate2 root = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
                        rootName = root.GetNameInfo(X509NameType.SimpleName, false);
                        if (rootName != expectedRootName)
                        {
                            validationState = UpdateValidationState(validationState,ValidationStateEnum.UnsecureChainError);
                        }

                        // Loop through chain status entries
                        foreach (X509ChainStatus status in chain.ChainStatus)
                        {
                            // Each status is compared for equality with a single flag, and any
                            // other status value counts as UnsecureChainError.
                            if (status.Status == X509ChainStatusFlags.Revoked)
                            {
                                validationState = UpdateValidationState(validationState,ValidationStateEnum.UnsecureRevoked);
                            }
                            else if (status.Status == X509ChainStatusFlags.NotTimeValid)
                            {
                                // Certificate was not valid for this time.
                                validationState = UpdateValidationState(validationState,ValidationStateEnum.UnsecureExpired);
                            }
                            else
                            {
                                validationState = UpdateValidationState(validationState,ValidationStateEnum.UnsecureChainError);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Denied is assigned directly, overriding any earlier state, including
                    // UnsecureRevoked.
                    validationState = ValidationStateEnum.Denied;
                    lastError = ex.Message;
                }                
                try
                {
                    // The common name is read separately, so it is reported even when the checks
                    // above failed; a failure here also forces Denied.
                    commonName = cert.GetNameInfo(X509NameType.SimpleName, false);
                }
                catch (Exception ex)
                {
                    commonName = "";
                    validationState = ValidationStateEnum.Denied;
                    lastError = ex.Message;
                }
            }
            return validationState;
        }
    }
}
