/*
 * Describes one in-app product (its store identifier, Unity Purchasing product type and USD price)
 * as a serializable value that can be filled in through the Unity inspector or built in code, and
 * is read-only after that.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GarnoNo.Framework.IAP
{
    [Serializable]
    public class ProductDescriptor
    {
        [Tooltip("The product identifier, as entered in stores. Usually of the form com.companyname.iap.productname")]
        [SerializeField] private string productId;

        [SerializeField] private ProductType type;

        /// <summary>
        /// RubyIAPService returns this price when the store provides no localized price.
        /// </summary>
        [Tooltip("The real price the user is paying in USD (eg: 2.99 if the user pays 2.99$ for the product)")]
        [SerializeField] private float priceInUSD;

        public ProductDescriptor(string productId, ProductType type, float priceInUsd) {
            this.productId = productId;
            this.type = type;
            this.priceInUSD = priceInUsd;
        }

        public string ProductId
        {
            get { return productId; }
        }

        public ProductType Type
        {
            get { return type; }
        }

        public float PriceInUSD
        {
            get { return priceInUSD; }
        }
    }
}
