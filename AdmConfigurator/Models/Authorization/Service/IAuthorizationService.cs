/*
 * Password-based authorization: checking a password, changing it, remembering the last accepted
 * one and announcing status changes.
 */
using System;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Authorization.Service
{
    internal interface IAuthorizationService
    {
        string LastSuccessPassword { get; set; }
        /// <summary>
        /// The optional callback takes a bool and defaults to null.
        /// </summary>
        Task<bool> AuthorizeAsync(string password, Action<bool> additionalUpdateVisibilityAction = null);
        Task<bool> ChangePassword(string oldPassword, string newPassword);
        void NotifyAuthorizationStatusChanged(bool isAuthorized, bool isAuthorizationEnabled);
        void Close();
    }
}
