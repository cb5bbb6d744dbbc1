/*
 * Connects a native Android SDK to Unity C# for initialization, payment and purchase-query
 * results. Each listener class is an AndroidJavaProxy that implements the Java interface named in
 * its base call, so the Java side can call its methods by name. Each callback either copies a Java
 * result object into a plain C# data class through that class's FromJavaObject getter calls, or
 * passes along a failure message. It then forwards the result to an Action given at construction.
 * A null Action means the callback only logs, or does nothing in the query listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace com.brirevio.sdk
{

    /// <summary>
    /// Receives the initialization outcome, turning the Java user object into a UserInfo before
    /// handing it on.
    /// </summary>
    public class IInitListener : AndroidJavaProxy
    {

        /// <summary>
        /// Set only by the constructor; either may be null.
        /// </summary>
        internal System.Action<UserInfo> onInitializedAction;
        internal System.Action<string> onInitializeFailedAction;

        /// <summary>
        /// The base string must match the fully qualified Java interface name, or the Java side
        /// cannot bind this proxy to it.
        /// </summary>
        public IInitListener(System.Action<UserInfo> onInitializedAction, System.Action<string> onInitializeFailedAction) : base("com.brirevio.sdk.IInitListener")
        {
            this.onInitializedAction = onInitializedAction;
            this.onInitializeFailedAction = onInitializeFailedAction;
        }

        /// <summary>
        /// The method name must match the Java interface method exactly, because the proxy
        /// dispatches calls by name.
        /// </summary>
        public void onInitialized(AndroidJavaObject userInfo)
        {
            Debug.Log("[ATSDK] onInitialized");
            if (this.onInitializedAction != null) {
                this.onInitializedAction (UserInfo.FromJavaObject (userInfo));
            }
        }

        public void onInitializeFailed(string message)
        {
            Debug.Log("[ATSDK] onInitializeFailed");
            if (this.onInitializeFailedAction != null) {
                this.onInitializeFailedAction (message);
            }
        }

    }

    /// <summary>
    /// Receives payment outcomes; the two Actions are public, so callers can replace them after
    /// construction.
    /// </summary>
    public class IPayListener : AndroidJavaProxy
    {

        public System.Action<PayResult> onPaidAction;
        public System.Action<string> onPayFailedAction;

        public IPayListener(System.Action<PayResult> onPaidAction,System.Action<string> onPayFailedAction) : base("com.brirevio.sdk.IPayListener")
        {
            this.onPaidAction=onPaidAction;
            this.onPayFailedAction = onPayFailedAction;
        }

        /// <summary>
        /// Copies the Java result into a PayResult before invoking the Action, so the handler never
        /// touches the Java object.
        /// </summary>
        public void onPaid(AndroidJavaObject payResult)
        {
            Debug.Log("[ATSDK] onPaid");
            if (this.onPaidAction != null) {
                this.onPaidAction(PayResult.FromJavaObject(payResult));
            }
        }

        public void onPayFailed(string message)
        {
            Debug.Log("[ATSDK] onPayFailed");
            if (this.onPayFailedAction != null) {
                this.onPayFailedAction (message);
            }
        }

    }

    /// <summary>
    /// Receives purchase-query outcomes and flattens the Java inventory's purchase list into a C#
    /// List.
    /// </summary>
    public class IQueryListener : AndroidJavaProxy
    {

        public System.Action<List<PurchaseInfo>> onSuccessAction;
        public System.Action<string> onFailureAction;

        public IQueryListener(System.Action<List<PurchaseInfo>> onSuccessAction, System.Action<string> onFailureAction) : base("com.brirevio.sdk.IQueryListener")
        {
            this.onSuccessAction = onSuccessAction;
            this.onFailureAction = onFailureAction;
        }

        /// <summary>
        /// Reads the Java list through size() and get(i); for example, a size of 3 gives three
        /// PurchaseInfo objects in Java order. Each element reference and the inventory are
        /// disposed once copied, so the handler must not keep them.
        /// </summary>
        public void onSuccess(AndroidJavaObject inventoryObj)
        {
            if (this.onSuccessAction != null) {

                List<PurchaseInfo> purchases = new List<PurchaseInfo> ();
                using (inventoryObj) {
                    using (AndroidJavaObject purchaseInfos = inventoryObj.Call<AndroidJavaObject>("getPurchaseInfos")) {
                        int size = purchaseInfos.Call<int> ("size");
                        for (int i = 0; i < size; i++) {
                            using (AndroidJavaObject purchaseInfoObj = purchaseInfos.Call<AndroidJavaObject>("get", i)) {
                                purchases.Add (PurchaseInfo.FromJavaObject (purchaseInfoObj));
                            }
                        }
                    }
                }

                this.onSuccessAction(purchases);
            }
        }

        public void onFailure(string message)
        {
            if (this.onFailureAction != null) {
                this.onFailureAction(message);
            }
        }

    }


    /// <summary>
    /// Plain copy of a Java payment result, filled by FromJavaObject.
    /// </summary>
    public class PayResult
    {
        /// <summary>
        /// 内购商品ID
        /// </summary>
        public string productId;
        /// <summary>
        /// CP订单号
        /// </summary>
        public string cpOrderId;
        /// <summary>
        /// 内购商品名称
        /// </summary>
        public string productName;
        /// <summary>
        /// 透传参数
        /// </summary>
        public string extension;


        public PayResult(string productId,string cpOrderId,string productName,string extension)
        {
            this.productId = productId;
            this.cpOrderId = cpOrderId;
            this.productName = productName;
            this.extension = extension;

            // Every construction logs all four values, including the pass-through extension.
            Debug.Log("productId=" + productId + " cpOrderId=" + cpOrderId + " productName=" + productName + " extension=" + extension);
        }

        /// <summary>
        /// Reads each value through a Java getter call and does not dispose javaObject; the caller
        /// owns it.
        /// </summary>
        public static PayResult FromJavaObject(AndroidJavaObject javaObject)
        {
            string productId = javaObject.Call<string> ("getProductId");
            string cpOrderId = javaObject.Call<string> ("getCpOrderId");
            string productName = javaObject.Call<string> ("getProductName");
            string extension = javaObject.Call<string> ("getExtension");

            return new PayResult (productId, cpOrderId, productName, extension);
        }
    }


    /// <summary>
    /// Plain copy of one purchased item from the query inventory.
    /// </summary>
    public class PurchaseInfo
    {
        public string itemType;
        public string cpOrderId;
        public string extension;
        public string productId;

        /// <summary>
        /// Parameters come in the order itemType, cpOrderId, productId, extension, which differs
        /// from the field order; FromJavaObject passes them in this order.
        /// </summary>
        public PurchaseInfo(string itemType,string cpOrderId,string productId,string extension)
        {
            this.itemType = itemType;
            this.cpOrderId = cpOrderId;
            this.productId = productId;
            this.extension = extension;

            Debug.Log("itemType=" + itemType + " cpOrderId=" + cpOrderId + " productId=" + productId + " extension=" + extension);
        }

        public static PurchaseInfo FromJavaObject(AndroidJavaObject javaObject)
        {
            string itemType = javaObject.Call<string> ("getItemType");
            string cpOrderId = javaObject.Call<string> ("getCpOrderId");
            string productId = javaObject.Call<string> ("getProductId");
            string extension = javaObject.Call<string> ("getExtension");

            return new PurchaseInfo (itemType, cpOrderId, productId, extension);
        }
    }


    /// <summary>
    /// Plain copy of the user returned on initialization.
    /// </summary>
    public class UserInfo
    {
        public string userId;
        public string userName;
        public string userToken;

        public UserInfo(string userId, string userName,string userToken)
        {
            this.userId = userId;
            this.userName = userName;
            this.userToken = userToken;

            // The log leaves out userToken.
            Debug.Log("userid=" + userId + " userName=" + userName);
        }

        public static UserInfo FromJavaObject(AndroidJavaObject javaObject)
        {
            string userId = javaObject.Call<string> ("getUserId");
            string userName = javaObject.Call<string> ("getUserName");
            string userToken = javaObject.Call<string> ("getUserToken");

            return new UserInfo (userId, userName, userToken); 
        }
    }

}
