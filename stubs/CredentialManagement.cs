/*
 * Stand-in for the CredentialManagement library, which the package registry does not serve.
 * Activation.xaml.cs imports its namespace and calls nothing in it, so the namespace alone is
 * declared here.
 */
namespace CredentialManagement
{
}
