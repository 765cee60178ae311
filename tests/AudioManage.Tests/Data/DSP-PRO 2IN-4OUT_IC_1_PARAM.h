/* register header: pages are read only for ADAU1466 */
