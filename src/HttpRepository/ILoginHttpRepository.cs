/*
 * Declares the login contract: a check on a user name and password that returns a bool, and add
 * and update calls that each return a client record.
 */
using QUAVITORClaimBusinessLibrary;
using QUAVITORClientLoginBusinessLibrary;
using DrariDexIntBusinessLibrary;
using System.Net.Http;

namespace BlazorApp.Client.HttpRepository
{
    public interface ILoginHttpRepository
    {
        Task<bool> Login(string pstrUser, string pstrPassword);
        Task<clsQUAVITORClient> AddUser(clsQUAVITORClient pclsClient);
        Task<clsQUAVITORClient> UpdateUser(clsQUAVITORClient pclsClient);
    }
}
